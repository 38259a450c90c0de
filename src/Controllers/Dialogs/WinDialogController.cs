using BelreZa.Effect;
using UnityEngine;

namespace BelreZa.Controllers.Dialogs
{
    /// <summary>
    /// The win dialog shows as many of its stars as the level earned, with the win effect.
    /// </summary>
    public class WinDialogController : MonoBehaviour
    {
        public GameObject[] stars;

        public EffectsController effectsController;

        public void SetStarsCount(int starsCount)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(i < starsCount);
            }

            effectsController.ShowWinEffect();
        }
    }

}
