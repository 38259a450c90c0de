using UnityEngine;
using UnityEngine.Advertisements;

namespace BelreZa.Controllers
{
    public class AdsController : MonoBehaviour
    {

        public void ShowInterstitialAd()
        {
            // Nothing is shown when no ad is ready.
            if (Advertisement.isReady())
            {
                Advertisement.Show();
            }
        }
    }

}
