/*
 * Draws the header's star row and energy bar. SetStarsCount lights stars starting from the end of
 * the array. SetEnergyValue fills the bar and moves the first three stars to fixed points along
 * it.
 */
using UnityEngine;

namespace BelreZa.UI.Header
{
    public class StarsController : MonoBehaviour
    {
        public GameObject[] stars;
        public dfProgressBar energyProgressBar;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Kept as given, even when it is out of range and so drawn as no stars.
        /// </summary>
        private int starsCount = 0;
        public void SetStarsCount(int starsCount)
        {
            this.starsCount = starsCount;

            foreach (GameObject star in stars)
            {
                star.SetActive(false);
            }

            // A count outside 0 to stars.Length leaves every star hidden; a count of 1 lights only
            // the last element of stars.
            if (starsCount < 0 || starsCount > stars.Length) return;
            
            for (int i = 0; i < starsCount; i++)
            {
                stars[stars.Length - i - 1].SetActive(true);
            }
        }

        public int GetStarsCount()
        {
            return starsCount;
        }

        public void SetEnergyValue(int energyValue, int maxEnergyValue)
        {
            energyProgressBar.MaxValue = maxEnergyValue;
            energyProgressBar.Value = energyValue;

            dfSprite spr = stars[0].GetComponent<dfSprite>();
            // Each star sits at 5, 3 or 1 over maxEnergyValue of the bar width, shifted 22 left;
            // with a 200-wide bar and a maximum of 10, star 0 lands at 100 - 22 = 78.
            spr.Position = new Vector3(energyProgressBar.Size.x * (5.0f / maxEnergyValue) - 22, spr.Position.y, spr.Position.z);
           
            spr = stars[1].GetComponent<dfSprite>();
            spr.Position = new Vector3(energyProgressBar.Size.x * (3.0f / maxEnergyValue) - 22, spr.Position.y, spr.Position.z);

            spr = stars[2].GetComponent<dfSprite>();
            spr.Position = new Vector3(energyProgressBar.Size.x * (1.0f / maxEnergyValue) - 22, spr.Position.y, spr.Position.z);
        }
    }
}
