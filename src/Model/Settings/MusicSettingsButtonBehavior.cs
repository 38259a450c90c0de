/*
 * Keeps a music toggle button in step with the saved music setting. Start reads the stored flag,
 * mutes the music player when it is off and picks the matching sprite. Each click plays a click
 * sound, flips the stored flag, saves it, then applies the same mute and sprite, so the button and
 * the player never read the sprite to learn the state.
 */
using UnityEngine;
using BelreZa.Controllers;

namespace BelreZa.Model.Settings
{
    public class MusicSettingsButtonBehavior : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            GameState gameState = GameState.GetInstance();
            bool isOn = gameState.IsMusicOn();

            MusicController.Instance.SetMute(!isOn);

            dfButton btn = GetComponent<dfButton>();
            btn.BackgroundSprite = isOn ? "mm_music" : "mm_music_disabled";
        }

      
        public  void OnChangeState(dfControl control, dfMouseEventArgs mouseEvent)
        {
            SoundController.Instance.PlayClick();

            GameState gameState = GameState.GetInstance();
            bool isOn = !gameState.IsMusicOn();

            gameState.SetMusicState(isOn);
            gameState.SaveState();

            MusicController.Instance.SetMute(!isOn);

            dfButton button = (dfButton)control;
            button.BackgroundSprite = isOn ? "mm_music" : "mm_music_disabled";
        }
    }
}
