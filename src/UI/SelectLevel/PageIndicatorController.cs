/*
 * Draws a centred row of page dots and marks the current page. Start sizes a slot as the larger of
 * the two sprites on each axis. SetPageCount rebuilds one SpriteRenderer child per page, spaced by
 * that slot plus padding. SetActivePage puts the active sprite on one dot and the background
 * sprite on the rest.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BelreZa.UI.SelectLevel
{
    public class PageIndicatorController : MonoBehaviour
    {
        public Sprite indicatorBackgroundSrpite;
        public Sprite activeIndicatorSrpite;
        public float padding = 0.1f;
        public float yOffset = 0;

        private int _pageCount = 0;
        public int pageCount
        {
            get
            {
                return _pageCount;
            }
            set
            {
                SetPageCount(value);
            }
        }

        /// <summary>
        /// Set only in Start; before that it is zero, and dots would be spaced by padding alone.
        /// </summary>
        private Vector2 indicatorItemSize;

        private List<SpriteRenderer> indicators = new List<SpriteRenderer>();

        // Use this for initialization
        void Start()
        {
            indicatorItemSize = new Vector2(
               Mathf.Max( indicatorBackgroundSrpite.bounds.size.x, activeIndicatorSrpite.bounds.size.x),
               Mathf.Max(indicatorBackgroundSrpite.bounds.size.y, activeIndicatorSrpite.bounds.size.y)
            );
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetPageCount(int pageCount)
        {
            _pageCount = pageCount;

            // This is the distance between the first and last dot centres. With a slot 0.2 wide,
            // padding 0.1 and 4 pages, it is 0.9, giving x values of -0.45, -0.15, 0.15 and 0.45.
            float totalWidth = (indicatorItemSize.x + padding) * (pageCount - 1);

            float startX = -totalWidth / 2;
            // Dot objects from an earlier call are destroyed before the new row is made.
            foreach (SpriteRenderer indicator in indicators)
                Destroy(indicator.gameObject);
            indicators.Clear();
            for (int i = 0; i < pageCount; i++)
            {
                GameObject page = new GameObject("Page " + i);
                page.transform.parent = transform;
                page.transform.localPosition = new Vector3(startX, yOffset, 0);

                SpriteRenderer pageSpriteRenderer = page.AddComponent<SpriteRenderer>();
                pageSpriteRenderer.sortingLayerName = "SelectLevel";
                pageSpriteRenderer.sprite = indicatorBackgroundSrpite;

                indicators.Add(pageSpriteRenderer);

                startX += indicatorItemSize.x + padding;
            }
        }

        public void SetActivePage(int pageIndex)
        {
            // An index outside 0 to pageCount - 1 leaves every dot on the background sprite.
            for (int i = 0; i < _pageCount; i++)
            {
                indicators[i].sprite = (i == pageIndex) ? activeIndicatorSrpite : indicatorBackgroundSrpite;
            }
        }

    }

}
