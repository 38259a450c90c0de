/*
 * Shows an integer as a row of digit sprites centred on this object. Setting number or calling
 * SetNumber first destroys the old digit children. It then creates one SpriteRenderer child per
 * character, using the chosen sorting layer and order. Finally it spaces the digits by each
 * sprite's own width.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelreZa.UI
{
    public class NumberDrawer : MonoBehaviour
    {
        public Sprite[] digitSprites;

        public string sortingLayer;
        public int sortingOrder;

        private int _number;
        public int number {
            get {
                return _number;
            }
            set {
                SetNumber(value);
            }
        }

        public bool drawZero = true;

        // Use this for initialization
        void Start()
        {
          

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetNumber(int number)
        {
            _number = number;

            foreach (Transform child in transform)
            {
                // Destroy takes effect at the end of the frame, so the old digits still exist
                // until then.
                Destroy(child.gameObject);
            }

            if (!drawZero && number == 0) return;
                
            float totalWidth = 0;
            List<SpriteRenderer> sprites = new List<SpriteRenderer>();

            string numberStr = _number.ToString();
            foreach (char c in numberStr)
            {
                // The character's offset from '0' is used as an index into digitSprites, which
                // must hold the sprites for 0 to 9 in that order.
                int digit = c - '0';

                GameObject digitGO = new GameObject("digit_" + digit);
                SpriteRenderer sprite = digitGO.AddComponent<SpriteRenderer>();
                sprite.sprite = digitSprites[digit];
                sprite.sortingLayerName = sortingLayer;
                sprite.sortingOrder = sortingOrder;

                digitGO.transform.parent = transform;
                digitGO.transform.localPosition = Vector3.zero;
                digitGO.transform.localScale = Vector3.one;

                totalWidth += digitSprites[digit].bounds.size.x;

                sprites.Add(sprite);
            }

            // Example: widths of 0.4 and 0.6 give a total of 1.0; the first digit's centre is at
            // -0.5 + 0.2 = -0.3, and the second's at -0.1 + 0.3 = 0.2.
            float centerX = -totalWidth / 2;
            foreach (SpriteRenderer sprite in sprites)
            {
                float width = sprite.sprite.bounds.size.x;
                sprite.transform.localPosition = new Vector3(centerX + width / 2, 0, 0);
                centerX = centerX + width;
            }
        }
    }
}
