/*
 * Arranges level buttons into a grid centred on the page origin: CreatePage sizes every cell from
 * the first item's BoxCollider2D and places items row by row, so items must hold at least
 * gridSize.x times gridSize.y entries.
 */
using BelreZa.UI.SelectLevel;
using UnityEngine;
using System.Collections.Generic;

namespace BelreZa.UI.SelectLevel
{
    public class SelectLevelPage :MonoBehaviour
    {

        public List<SelectLevelItem> items;

        public IntVector2 gridSize;

        public Vector2 paddings = Vector2.zero;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void CreatePage()
        {
            Vector2 itemSize = items[0].gameObject.GetComponent<BoxCollider2D>().size;
            // This is the distance between the first and last cell centres; for example, three
            // columns of width 2 with padding 0.5 give 2*2+0.5*2 = 5.
            Vector2 inventorySize = new Vector2(itemSize.x * (this.gridSize.x - 1) + paddings.x
                * (this.gridSize.x - 1),
                itemSize.y * (this.gridSize.y - 1) + paddings.y * (this.gridSize.y - 1));

            int k = 0;
            for (int i = 0; i < this.gridSize.y; i++)
            {
                for (int j = 0; j < this.gridSize.x; j++)
                {

                    var item = items[k++];
                    // Row 0 sits at the top and columns run left to right, so that example puts
                    // the columns at -2.5, 0 and 2.5 while each item keeps its own z.
                    Vector2 itemPosition = new Vector2(-inventorySize.x / 2 +
                            j * (itemSize.x + paddings.x)
                            , inventorySize.y / 2 - i * (itemSize.y + paddings.y));

                    item.transform.localPosition = new Vector3(
                            itemPosition.x, itemPosition.y, item.transform.localPosition.z);


                }
            }
        }

    }
}
