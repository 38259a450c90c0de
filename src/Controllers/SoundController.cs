/*
 * Awake stores this object in the static Instance that other code calls and fetches the
 * AudioSource, so it must run before any play or mute call. A later object's Awake replaces
 * Instance.
 */
using UnityEngine;

namespace BelreZa.Controllers
{
    /// <summary>
    /// Plays the click and swipe sounds through the AudioSource on its object.
    /// </summary>
    public class SoundController : MonoBehaviour
    {
        public static SoundController Instance;

        public AudioClip clickSound;

        public AudioClip swipeSound;

        private AudioSource audioSource;

        void Awake()
        {
            Instance = this;
            audioSource = GetComponent<AudioSource>();
        }

        public void PlayClick()
        {
            // PlayOneShot lets a click overlap a swipe still sounding on the one source.
            audioSource.PlayOneShot(clickSound);
        }

        public void PlaySwipe()
        {
            audioSource.PlayOneShot(swipeSound);
        }

        public void SetMute(bool mute)
        {
            audioSource.mute = mute;
        }
    }

}
