/*
 * Switches between the main menu and the level picker by tweening them along y, while fading a
 * background sprite in or out. Each scroll first snaps both objects to their start heights. The
 * outgoing object then moves away during scrollTime, and the incoming one moves into place over a
 * second scrollTime, delayed by the first. The fade takes only the first scrollTime.
 */
using UnityEngine;
using BelreZa.Controllers;
using DaikonForge.Tween.Easing;

namespace BelreZa.UI
{
    public class SceneScrollerController : MonoBehaviour
    {
        public GameObject mainMenu;
        /// <summary>
        /// Both vectors hold two heights: x is the object's on-screen y and y is its away y, as the
        /// two scroll methods read them.
        /// </summary>
        public Vector2 mainMenuStatePositions;

        public GameObject selectLevel;
        public Vector2 selectLevelStatePositions;

        public GameObject backgroundFader;
        private SpriteRenderer backgroundSpriteRenderer;

        /// <summary>
        /// Seconds per move; a full switch takes twice this because the second move is delayed by
        /// it.
        /// </summary>
        public float scrollTime = 1.0f;
        public float scrollOffset= 11.0f;

        // Use this for initialization
        void Start()
        {
            // The fader starts fully transparent. ScrollToSelectLevel fades it in and
            // ScrollToMainMenu fades it out, both through this cached renderer, so Start must have
            // run first.
            backgroundSpriteRenderer = backgroundFader.GetComponent<SpriteRenderer>();
            backgroundSpriteRenderer.color = new Color(1, 1, 1, 0);
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ScrollToMainMenu()
        {
            // The way back: the level picker leaves first, then the menu moves in and the
            // background fades out.
            selectLevel.transform.position = new Vector3(
                selectLevel.transform.position.x,
                selectLevelStatePositions.x,
                selectLevel.transform.position.z
             );

            mainMenu.transform.position = new Vector3(
                mainMenu.transform.position.x,
                mainMenuStatePositions.y,
                mainMenu.transform.position.z
             );

            Tween.MoveTo(
                selectLevel.transform,
                new Vector3(
                    selectLevel.transform.position.x,
                    selectLevelStatePositions.y,
                    selectLevel.transform.position.z
                ),
                true
            ).SetDuration(scrollTime).Play();

            Tween.MoveTo(
                mainMenu.transform,
                new Vector3(
                    mainMenu.transform.position.x,
                    mainMenuStatePositions.x,
                    mainMenu.transform.position.z),
                true
            ).SetDelay(scrollTime).SetDuration(scrollTime).Play();

            // This fade runs alongside the picker's exit, so the background is gone before the
            // menu finishes arriving.
            Tween.Alpha(backgroundSpriteRenderer)
                .SetStartValue(1)
                .SetEndValue(0)
                .SetDuration(scrollTime)
                .Play();
        }

        public void ScrollToSelectLevel()
        {
            mainMenu.transform.position = new Vector3(
                mainMenu.transform.position.x,
                mainMenuStatePositions.x,
                mainMenu.transform.position.z
             );

            selectLevel.transform.position = new Vector3(
                selectLevel.transform.position.x,
                selectLevelStatePositions.y,
                selectLevel.transform.position.z
             );

            Tween.MoveTo(
                mainMenu.transform, 
                new Vector3(
                    mainMenu.transform.position.x, 
                    mainMenuStatePositions.y, 
                    mainMenu.transform.position.z                    
                ),
                true
            ).SetDuration(scrollTime).Play();

            Tween.MoveTo(
                selectLevel.transform, 
                new Vector3(
                    selectLevel.transform.position.x, 
                    selectLevelStatePositions.x, 
                    selectLevel.transform.position.z), 
                true
            ).SetDelay(scrollTime).SetDuration(scrollTime).Play();

            // With scrollTime 1, the menu leaves and the background fades in during the first
            // second, and the picker arrives at the end of the second.
            backgroundSpriteRenderer.color = new Color(1, 1, 1, 1);
            Tween.Alpha(backgroundFader.GetComponent<SpriteRenderer>())
                .SetStartValue(0)
                .SetEndValue(1)
                .SetDuration(scrollTime)
                .Play();
        }
    }
}
