/*
 * Drives the main menu. Awake finds the game, select-level, scene-scroller and analytics
 * controllers by tag. Start keeps the screen awake, logs the menu screen and activates the Play
 * Games platform for the Social calls below. Each frame, Update tests for a press on the Play
 * button and for the Android back key, which quits until Play has been pressed. The achievement
 * and rating buttons sign the player in first when needed, showing a loading panel that blocks
 * menu input until sign-in returns.
 */
using BelreZa.UI.SelectLevel;
using BelreZa.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace BelreZa.Controllers
{
    public class MainMenuController : MonoBehaviour
    {

        public dfControl[] animatableElementsForGame;

        public dfControl[] animatableElementsForSelectLevel;

        public GameObject loadingPanel;

        private GameController gameController;

        private SelectLevelController selectLevelController;

        private BelreZa.UI.SceneScrollerController sceneScrollerController;

        private AnalyticsController analyticsController;

        /// <summary>
        /// Cleared while the loading panel covers the menu during sign-in. Play, Achievements and
        /// Rating do nothing until it is set again.
        /// </summary>
        private bool isMainMenuActive;

        /// <summary>
        /// Set by the first Play press and not cleared in this class; from then on the Android back
        /// button no longer quits.
        /// </summary>
        private bool isPlayPressed;

        void Awake()
        {
            gameController = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<GameController>();
            selectLevelController = GameObject.FindGameObjectWithTag(Tags.SELECT_LEVEL_CONTROLLER_TAG).GetComponent<SelectLevelController>();
            sceneScrollerController = GameObject.FindGameObjectWithTag(Tags.SCENE_SCROLLER_CONTROLLER_TAG).GetComponent<BelreZa.UI.SceneScrollerController>();
            analyticsController = GameObject.FindGameObjectWithTag(Tags.GOOGLE_ANALYTICS_TAG).GetComponent<AnalyticsController>();
        }

        void Start()
        {
            // Keeps the screen from dimming for as long as the app runs, not only on the menu.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            isMainMenuActive = true;
            analyticsController.LogMainMenuScreen();

            // Turns on the plugin's debug logging, then makes it the active Social platform that
            // the sign-in, achievement and leaderboard calls use.
            GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
            GooglePlayGames.PlayGamesPlatform.Activate();
        }

        void Update()
        {
            // The Play button is a 2D collider, tested the same way as the tips button in
            // GameController: a mouse press in the editor and web players, and each touch that
            // began this frame elsewhere.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);

                    if (hit.collider != null && hit.collider.tag.Equals(Tags.UI_PLAY_BUTTON_TAG))
                    {
                        OnPlayClick();
                    }
                }

            }
            else
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        Vector3 point = Camera.main.ScreenToWorldPoint(touch.position);
                        RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);

                        if (hit.collider != null && hit.collider.tag.Equals(Tags.UI_PLAY_BUTTON_TAG))
                        {
                            OnPlayClick();
                        }
                    }
                }
            }

            // Shares the delay that GameController sets, so a back press just handled by the game
            // screen does not also reach the quit check here.
            if (GameController.backButtonClickDelay <= 0)
            {
                CheckBackButton();
            }
        }

        void CheckBackButton()
        {
            // GetKeyDown fires only on the frame the key goes down, so no delay is needed here.
            if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
            {

                SoundController.Instance.PlayClick();
                if (!isPlayPressed)
                    Application.Quit();
            }
        }

        public void OnPlayClick()
        {
            if (!isMainMenuActive)
            {
                return;
            }

            isPlayPressed = true;

            SoundController.Instance.PlayClick();

            analyticsController.LogSelectLevelScreen();

            HideMainMenuElements(true);

            // The select-level controller is enabled and shown 0.2 s later, while the menu hide
            // tweens are playing.
            StartCoroutine(Utils.Utils.Instance.RunWithDelay(0.2f, delegate()
            {
                selectLevelController.enabled = true;
                selectLevelController.ShowSelectLevelElements();
            }));
        }

        /// <summary>
        /// Scrolls to the select-level view whatever the flag; the flag only chooses which element
        /// set hides.
        /// </summary>
        public void HideMainMenuElements(bool forSelectLevel)
        {
            sceneScrollerController.ScrollToSelectLevel();
            foreach (dfControl element in forSelectLevel ? animatableElementsForSelectLevel : animatableElementsForGame)
            {
                UIUtils.Instance.PlayTweenAnimationByName(element.gameObject, "hide");
            }
        }

        /// <summary>
        /// Scrolls back to the main menu whatever the flag; the flag only chooses which element set
        /// shows.
        /// </summary>
        public void ShowMainMenuElements(bool forSelectLevel)
        {
            sceneScrollerController.ScrollToMainMenu();
            foreach (dfControl element in forSelectLevel ? animatableElementsForSelectLevel : animatableElementsForGame)
            {
                UIUtils.Instance.PlayTweenAnimationByName(element.gameObject, "show");
            }
        }

        public void OnAchievementsClick(dfControl control, dfMouseEventArgs mouseEvent)
        {
            if (!isMainMenuActive)
                return;
            SoundController.Instance.PlayClick();
            analyticsController.LogAchievementsClick();
            if (Social.localUser.authenticated)
            {
                UpdateAchievements();
                Social.ShowAchievementsUI();
            }
            else
            {
                ShowLoadingPanel();
                // The loading panel stays up until the sign-in callback runs. On failure the panel
                // just closes and nothing else opens.
                Social.localUser.Authenticate((bool success) =>
                {
                    HideLoadingPanel();
                    if (success)
                    {
                        UpdateAchievements();
                        Social.ShowAchievementsUI();
                    }
                });
            }
        }

        /// <summary>
        /// Sends the stored progress of every achievement kept in GameState to the Social platform.
        /// </summary>
        public void UpdateAchievements()
        {
            Dictionary<string, int> achievements = GameState.GetInstance().GetAchievements();
            foreach (string id in achievements.Keys)
            {
                // The stored value is already the percentage the platform takes, e.g. 50 is sent as
                // 50. The report result is ignored.
                Social.ReportProgress(id, achievements[id], (bool b) =>
                {
                });
            }
        }

        /// <summary>
        /// Sends the total score to the leaderboard, then opens the leaderboard view without
        /// waiting for the report. Players who are not signed in go through the same sign-in flow
        /// as for achievements first.
        /// </summary>
        public void OnRatingClick(dfControl control, dfMouseEventArgs mouseEvent)
        {
            if (!isMainMenuActive)
                return;
            SoundController.Instance.PlayClick();
            analyticsController.LogRatingClick();
            if (Social.localUser.authenticated)
            {
                Social.ReportScore(GameState.GetInstance().GetTotalScore(), Consts.LEADERBOARD_ID, (bool success) =>
                {
                    Debug.Log("Score report result:" + success);
                });
                (Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI(Consts.LEADERBOARD_ID);
            }
            else
            {
                ShowLoadingPanel();
                Social.localUser.Authenticate((bool success) =>
                {
                    HideLoadingPanel();
                    if (success)
                    {
                        Social.ReportScore(GameState.GetInstance().GetTotalScore(), Consts.LEADERBOARD_ID, (bool reportScoreSuccess) =>
                        {
                            Debug.Log("Score report result:" + reportScoreSuccess);
                        });
                        (Social.Active as GooglePlayGames.PlayGamesPlatform).ShowLeaderboardUI(Consts.LEADERBOARD_ID);
                    }
                });
            }

        }

        /// <summary>
        /// While the panel is shown, isMainMenuActive is false, and HideLoadingPanel sets it back
        /// to true.
        /// </summary>
        public void ShowLoadingPanel()
        {
            isMainMenuActive = false;
            loadingPanel.SetActive(true);
        }

        public void HideLoadingPanel()
        {
            isMainMenuActive = true;
            loadingPanel.SetActive(false);
        }

    }

}
