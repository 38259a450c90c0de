/*
 * Keeps a sound toggle button in step with the saved sound setting. Start reads the stored flag,
 * mutes the sound player when it is off and picks the matching sprite. Each click plays a click
 * sound, flips the stored flag, saves it, then applies the same mute and sprite, so the state
 * always comes from GameState and not from the button.
 */
using UnityEngine;
using BelreZa.Controllers;

namespace BelreZa.Model.Settings
{
    public class SoundSettingsButtonBehavior : MonoBehaviour
    {
        
        // Use this for initialization
        void Start()
        {
            GameState gameState = GameState.GetInstance();
            bool isOn = gameState.IsSoundsOn();

            SoundController.Instance.SetMute(!isOn);

            dfButton btn = GetComponent<dfButton>();
            btn.BackgroundSprite = isOn ? "mm_sound" : "mm_sound_disabled";
        }

        public  void OnChangeState(dfControl control, dfMouseEventArgs mouseEvent)
        {
            SoundController.Instance.PlayClick();

            GameState gameState = GameState.GetInstance();
            bool isOn = !gameState.IsSoundsOn();

            gameState.SetSoundsState(isOn);
            gameState.SaveState();

            SoundController.Instance.SetMute(!isOn);

            dfButton button = (dfButton)control;
            button.BackgroundSprite = isOn ? "mm_sound" : "mm_sound_disabled";
        }
    }
}
