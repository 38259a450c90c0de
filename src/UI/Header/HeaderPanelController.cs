/*
 * Forwards level and swipe counts to the header widgets. The level label shows the id, and the
 * stars controller gets the remaining swipes both as the energy bar value and as a star count.
 */
using UnityEngine;

namespace BelreZa.UI.Header
{
    public class HeaderPanelController : MonoBehaviour
    {

        public dfLabel levelIdLabel;
        public dfLabel swipesCounterLabel;
        public StarsController starsController;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetLevelId(int levelId)
        {
            this.levelIdLabel.Text = levelId.ToString();
        }

        public void SetSwipesCount(int currentSwipeCount, int maxSwipesCount)
        {
            int swipesDifference = maxSwipesCount - currentSwipeCount;

            this.starsController.SetEnergyValue(swipesDifference, maxSwipesCount);
            // Below 8 remaining, the star count is half the remaining swipes by integer division,
            // otherwise 3. With 20 allowed and 15 used, 5 remain and 2 stars show.
            if (swipesDifference < 8)
            {
                this.starsController.SetStarsCount(swipesDifference/2);
            }
            else
            {
                this.starsController.SetStarsCount(3);
            }
        }

        public int GetStarsCount()
        {
            return starsController.GetStarsCount();
        }
    }
}
