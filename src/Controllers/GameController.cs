/*
 * Runs one level of play. Start(levelId), replays, next-level clicks and tip requests all go
 * through Initialize, which builds a fresh Level, slides the new board in and a copy of the
 * previous one out, and resets the swipe limit and tip highlights. Swipes from the recognizer are
 * counted against that limit and turned into moves whose animation time blocks further input. The
 * board reports taken targets through OnGetTarget, which ends the level as a win. The isGameActive
 * flag is cleared by every dialog and set again on resume or replay; it gates swipes, losing and
 * winning.
 */
using BelreZa.Board;
using BelreZa.Controllers.Dialogs;
using BelreZa.UI.Header;
using BelreZa.Utils;
using System.Collections;
using UnityEngine;

namespace BelreZa.Controllers
{

    public class GameController : MonoBehaviour, IGameStateListener, ISwipeRecongrizerListener
    {

        /// <summary>
        /// Scene board found in Awake; it draws the level and calls OnGetTarget back through
        /// gameStateListener.
        /// </summary>
        private BoardDrawer board;

        private Level level;

        /// <summary>
        /// Seconds left of the current move animation, counted down in Update. While it is
        /// positive, swipes, replays and tip clicks are ignored.
        /// </summary>
        private float animationDuration;

        public GameObject uiPauseDialog;

        public GameObject uiWinDialog;

        public GameObject uiLoseDialog;

        public GameObject uiTutorialDialog;

        public GameObject uiTipsTutorialDialog;

        public HeaderPanelController headerPanel;

        public dfControl[] animatableElements;

        private MainMenuController mainMenuController;

        private AdsController adsController;

        private AnalyticsController analyticsController;

        private SwipeTutorialController swipeTutorialController;

        private TipsController tipsController;

        private StoreController storeController;

        /// <summary>
        /// True while the player may swipe. Every dialog clears it, and OnLose and OnGetTarget do
        /// nothing while it is false.
        /// </summary>
        private bool isGameActive;

        /// <summary>
        /// Static so MainMenuController can read it too. A back press here sets it to 0.5, and both
        /// controllers skip their back-button checks until it drops to zero or below.
        /// </summary>
        public static float backButtonClickDelay = 0;

        /// <summary>
        /// Swipe limit for the level: the optimal solution length plus six. The swipe that goes
        /// past it loses.
        /// </summary>
        private int maxSwipesCount;

        private int currentSwipesCount;

        /// <summary>
        /// Seconds before another replay is accepted; each replay sets it to 0.5.
        /// </summary>
        private float replayClickDelay;

        /// <summary>
        /// Pending delayed win dialog started by OnGetTarget.
        /// </summary>
        private Coroutine winDialogRoutine;

        /// <summary>
        /// Each tag looked up here must be on an object carrying the named component when this
        /// runs, or GetComponent is called on null. Registering as board and swipe listener here
        /// lets moves and swipes reach this controller from the first level on.
        /// </summary>
        void Awake()
        {
            board = GameObject.FindGameObjectWithTag(Tags.BOARD_TAG).GetComponent<BoardDrawer>();
            board.gameStateListener = this;
            GameObject.FindGameObjectWithTag(Tags.SWIPE_RECOGNIZER_TAG).GetComponent<SwipeRecognizer>().listener = this;

            mainMenuController = GameObject.FindGameObjectWithTag(Tags.MAIN_MENU_CONTROLLER_TAG).GetComponent<MainMenuController>();
            adsController = GameObject.FindGameObjectWithTag(Tags.ADS_CONTROLLER_TAG).GetComponent<AdsController>();
            analyticsController = GameObject.FindGameObjectWithTag(Tags.GOOGLE_ANALYTICS_TAG).GetComponent<AnalyticsController>();
            swipeTutorialController = GameObject.FindGameObjectWithTag(Tags.SWIPE_TUTORIAL_CONTROLLER_TAG).GetComponent<SwipeTutorialController>();
            storeController = GameObject.FindGameObjectWithTag(Tags.STORE_CONTROLLER_TAG).GetComponent<StoreController>();
            tipsController = GameObject.FindGameObjectWithTag(Tags.TIPS_CONTROLLER_TAG).GetComponent<TipsController>();
        }

        void Start()
        {

        }

        void Update()
        {
            // The timers may go below zero; only their sign is ever tested.
            animationDuration -= Time.deltaTime;
            backButtonClickDelay -= Time.deltaTime;
            replayClickDelay -= Time.deltaTime;

            if (backButtonClickDelay <= 0)
            {
                CheckBackButton();
            }
            CheckTipsButton();
        }

        /// <summary>
        /// Entry point for a level: it builds the level, then plays the show tween on each
        /// animatable element.
        /// </summary>
        public void Start(int levelId)
        {
            Initialize(levelId);
            ShowGameElements();
        }

        /// <summary>
        /// newLevel false, used by replays and tips, keeps the tip sequence already loaded into the
        /// tips controller and only clears its highlights.
        /// </summary>
        void Initialize(int levelId, bool newLevel = true)
        {
            analyticsController.LogGameScreen(levelId);
            // Set before the tutorial checks, which may clear it again so that no swipe is taken
            // behind a tutorial dialog.
            isGameActive = true;

            // On the first visit to level 1 the tutorial dialog is shown. The swipe tutorial then
            // starts from OnTutorialClick instead of after the half-second delay below.
            if (levelId == 1 && !GameState.GetInstance().IsTutorialShowed())
            {
                isGameActive = false;

                GameState.GetInstance().SetTutorialShowed(true);
                uiTutorialDialog.SetActive(true);
            }
            else
            {
                swipeTutorialController.SetLevelId(levelId);
                Invoke("StartSwipeTutorial", 0.5f);
            }

            // On the first visit to level 3, play also waits behind the tips tutorial. This check
            // is separate from the one above, so the swipe tutorial may still be scheduled as
            // well.
            if (levelId == 3 && !GameState.GetInstance().IsTipsTutorialShowed())
            {
                isGameActive = false;

                GameState.GetInstance().SetTipsTutorialShowed(true);
                uiTipsTutorialDialog.SetActive(true);
            }

            // A win dialog still waiting from the last play is dropped with it.
            if (winDialogRoutine != null)
                StopCoroutine(winDialogRoutine);

            GameState.GetInstance().SetLastActiveLevelId(levelId);
            GameState.GetInstance().SaveState();

            // The old board is copied before board.Initialize rebuilds the scene board, so the
            // copy can slide out while the real board slides in. No copy is made when no level has
            // been loaded yet.
            GameObject oldBoard = null;
            if (board.currentLevel != null)
                oldBoard = (GameObject) Instantiate(board.gameObject, board.gameObject.transform.position, Quaternion.identity);

            level = new Level(levelId);
            board.Initialize(level);

            if (newLevel)
            {
                tipsController.InitializeWithTips(level.optimalSolutionTips);
            }
            else
            {
                tipsController.ResetHighlighTips();
            }
            // Highlights the first tip, so the player sees the opening move of the optimal
            // solution.
            tipsController.HighlightTip(0);

            // The tips button appears only on levels after those that have swipe tutorials.
            if (levelId > SwipeTutorialController.LEVELS_WITH_TUTORIALS_COUNT)
            {
                tipsController.ShowTipsButton();
            }
            else
            {
                tipsController.HideTipsButton();
            }

            currentSwipesCount = 0;
            // Example: a 7-move optimal solution allows 13 swipes.
            maxSwipesCount = level.optimalSolutionTips.Length + 6;
            headerPanel.SetSwipesCount(currentSwipesCount, maxSwipesCount);
            headerPanel.SetLevelId(levelId);

            // Any open dialog closes, so a replay from the win or lose dialog goes straight back
            // to play.
            uiPauseDialog.SetActive(false);
            uiLoseDialog.SetActive(false);
            uiWinDialog.SetActive(false);

            var easingFunction = DaikonForge.Tween.TweenEasingFunctions.GetFunction(DaikonForge.Tween.EasingType.BackEaseOut);
            // The board is placed off-screen at x = 10 and eased back to its laid-out position
            // over half a second. At the same time the copy eases to x = -10 and is destroyed when
            // its tween completes.
            Tween.MoveFrom(board.gameObject.transform, new Vector3(10f, board.gameObject.transform.position.y, board.gameObject.transform.position.z))
                .SetDuration(0.5f)
                .SetEasing(easingFunction)
                .Play();

            if (oldBoard)
            {
                Tween.MoveTo(oldBoard.transform, new Vector3(-10f, oldBoard.transform.position.y, oldBoard.transform.position.z))
                    .SetDuration(0.5f)
                    .SetEasing(easingFunction)
                    .OnCompleted(delegate(DaikonForge.Tween.TweenBase sender)
                    {
                        Destroy(oldBoard);
                    }).Play();
            }
        }

        public void OnSwipe(SwipeDirection swipeDirection)
        {
            // Swipes during a move animation, or while a dialog or tutorial is up, are dropped
            // without being counted.
            if (animationDuration > 0f || !isGameActive)
            {
                return;
            }

            SoundController.Instance.PlaySwipe();
            swipeTutorialController.PauseTutorial();

            currentSwipesCount++;

            // The swipe past the limit ends the level before any move is made. For example, with a
            // limit of 10 the 11th swipe loses.
            if (currentSwipesCount > maxSwipesCount)
            {
                OnLose();
                return;
            }

            // After the increment, the swipe is compared with the tip at index count - 1. A match
            // highlights the next tip; anything else clears all highlights. Only swipes numbered
            // below the tip count are compared. For example, the third swipe is checked against
            // tip index 2 and, on a match, tip index 3 is highlighted.
            if (currentSwipesCount < level.optimalSolutionTips.Length && level.optimalSolutionTips[currentSwipesCount - 1] == swipeDirection)
            {
                tipsController.HighlightTip(currentSwipesCount);
            }
            else
            {
                tipsController.ResetHighlighTips();
            }

            headerPanel.SetSwipesCount(currentSwipesCount, maxSwipesCount);

            // The move's animation length becomes the new input lock, and the swipe tutorial
            // advances once that animation has played.
            var moveDescription = level.MakeMove(swipeDirection);
            animationDuration = board.PlayMoveAnimations(moveDescription);

            Invoke("NextSwipeTutorialStep", animationDuration);
        }

        void StartSwipeTutorial()
        {
            swipeTutorialController.StartTutorial();
        }

        void NextSwipeTutorialStep()
        {
            swipeTutorialController.NextStep();
        }

        public void OnLose()
        {
            // Guarded by isGameActive, so a second call after the lose dialog opens records
            // nothing more.
            if (isGameActive)
            {
                swipeTutorialController.StopTutorial();

                // On a loss, the level's lockedObjectives count is still added to the
                // successful-target total, along with one failed target.
                GameState.GetInstance().AddSuccessedTargets(level.lockedObjectives.Count);
                GameState.GetInstance().AddFailedTargets(1);
                GameState.GetInstance().SaveState();

                ShowDialog(uiLoseDialog);
            }
        }

        /// <summary>
        /// Called by the board each time a target is taken; loseSwipe true skips all handling. The
        /// level counts as won once level.targets is empty.
        /// </summary>
        public void OnGetTarget(bool loseSwipe)
        {
            if (!isGameActive || loseSwipe)
            {
                return;
            }

            if (level.targets.Count == 0)
            {
                // The star count shown in the header decides the achievements below and is saved
                // for the level.
                int starsCount = headerPanel.GetStarsCount();

                swipeTutorialController.StopTutorial();

                GameState.GetInstance().AddSuccessedTargets(level.lockedObjectives.Count);

                // Three stars add progress to one achievement and zero stars to another; one or
                // two stars add none.
                if (starsCount == 3)
                {
                    GameState.GetInstance().AddAchievement(Consts.ACHIEVEMENT_SUPER, 1f);
                }
                else if (starsCount == 0)
                {
                    GameState.GetInstance().AddAchievement(Consts.ACHIEVEMENT_UNFORTUNATE, 1f);
                }

                uiWinDialog.GetComponent<WinDialogController>().SetStarsCount(starsCount);
                // The win dialog appears after one second, unless the level starts again first. The
                // coroutine clears isGameActive at once, so no swipe is taken during that second.
                winDialogRoutine = StartCoroutine(ShowDialog(uiWinDialog, 1));

                GameState.GetInstance().SetLevelStars(level.id, starsCount);
                // The next level is unlocked only if it exists, so winning MAX_LEVEL_ID unlocks
                // nothing.
                int nextLevelId = level.id + 1;
                // The Specialist achievement is added only when UnlockLevel returns true for the
                // last level.
                if (nextLevelId <= Consts.MAX_LEVEL_ID && GameState.GetInstance().UnlockLevel(nextLevelId))
                {
                    if (nextLevelId == Consts.MAX_LEVEL_ID)
                    {
                        GameState.GetInstance().AddAchievement(Consts.ACHIEVEMENT_SPECIALIST, 1f);
                    }
                }

                GameState.GetInstance().SaveState();

                analyticsController.LogWin(level.id);
            }
        }

        /// <summary>
        /// Reloads scene 0 after starting the click sound, dropping the current level; OnLevels
        /// does the same.
        /// </summary>
        public void OnHome(dfControl control, dfMouseEventArgs args)
        {
            SoundController.Instance.PlayClick();
            Application.LoadLevel(0);
        }

        public void OnLevels(dfControl control, dfMouseEventArgs args)
        {
            SoundController.Instance.PlayClick();
            Application.LoadLevel(0);
        }

        public void OnReplay(dfControl control, dfMouseEventArgs args)
        {
            SoundController.Instance.PlayClick();

            // The click sound plays even when the replay is refused.
            if (animationDuration > 0f || replayClickDelay > 0f)
            {
                return;
            }

            // Blocks another replay for half a second, such as one arriving again from the Android
            // back button.
            replayClickDelay = 0.5f;

            GameState.GetInstance().IncrementReplays();
            GameState.GetInstance().SaveState();

            // false keeps the level's tips. The replay is logged after the board has been rebuilt.
            Initialize(level.id, false);
            analyticsController.LogReplay(level.id);
        }

        public void OnNextLevel(dfControl control, dfMouseEventArgs args)
        {
            SoundController.Instance.PlayClick();
            // The interstitial is requested before the bounds check, so it is also asked for on
            // the last level, where the click then does nothing else.
            adsController.ShowInterstitialAd();

            int nextLevelId = level.id + 1;
            if (nextLevelId > Consts.MAX_LEVEL_ID)
            {
                return;
            }

            Initialize(nextLevelId);
        }

        void CheckBackButton()
        {
            // GetKey is true on every frame the key is held, so the 0.5 s delay set below keeps
            // one press from acting again on each frame.
            if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
            {

                SoundController.Instance.PlayClick();
                backButtonClickDelay = 0.5f;
                // The order is as follows. During play, or with the pause dialog open, the press
                // toggles pause. With the win or lose dialog open, it replays. Otherwise, which
                // covers a tutorial dialog or the one-second win delay, it reloads scene 0.
                if (isGameActive || uiPauseDialog.activeSelf)
                {
                    OnPauseGame(null, null);
                }
                else if (uiWinDialog.activeSelf || uiLoseDialog.activeSelf)
                {
                    OnReplay(null, null);
                }
                else
                {
                    Application.LoadLevel(0);
                }
            }
        }

        /// <summary>
        /// Toggles pause, but never while a result or tutorial dialog is shown. With those
        /// excluded, isGameActive false is taken to mean the pause dialog is open, so resuming sets
        /// the flag to true and hides that dialog.
        /// </summary>
        public void OnPauseGame(dfControl control, dfMouseEventArgs args)
        {
            if (uiLoseDialog.activeSelf || uiWinDialog.activeSelf || uiTutorialDialog.activeSelf || uiTipsTutorialDialog.activeSelf)
                return;

            SoundController.Instance.PlayClick();
            if (isGameActive)
            {
                ShowDialog(uiPauseDialog);

                swipeTutorialController.PauseTutorial();
            }
            else
            {
                isGameActive = true;
                uiPauseDialog.SetActive(false);

                swipeTutorialController.ResumeTutorial();
            }
        }

        /// <summary>
        /// Hides the level-1 tutorial and starts the swipe tutorial that Initialize held back for
        /// it.
        /// </summary>
        public void OnTutorialClick(dfControl control, dfMouseEventArgs mouseEvent)
        {
            UIUtils.Instance.PlayTweenAnimationByName(uiTutorialDialog, "hide");
            StartCoroutine(DisableGameObjectWithDelay(uiTutorialDialog, 1));

            swipeTutorialController.SetLevelId(level.id);
            swipeTutorialController.StartTutorial();
        }

        public void OnTipsTutorialClick(dfControl control, dfMouseEventArgs mouseEvent)
        {
            UIUtils.Instance.PlayTweenAnimationByName(uiTipsTutorialDialog, "hide");
            StartCoroutine(DisableGameObjectWithDelay(uiTipsTutorialDialog, 1));
        }

        /// <summary>
        /// Play resumes at once, while the dialog's hide tween runs; the object is only deactivated
        /// after the delay. Inside this method the parameter hides the component's own gameObject
        /// property.
        /// </summary>
        IEnumerator DisableGameObjectWithDelay(GameObject gameObject, int delay)
        {
            isGameActive = true;

            yield return new WaitForSeconds(delay);

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Coroutine overload: input is blocked immediately and the dialog appears after delay
        /// seconds, unless StopCoroutine cancels it first.
        /// </summary>
        IEnumerator ShowDialog(GameObject dialog, int delay)
        {
            isGameActive = false;

            yield return new WaitForSeconds(delay);

            ShowDialog(dialog);
        }

        /// <summary>
        /// Activates the dialog and plays its dfTweenFloat from 0 to 1, so the dialog object must
        /// carry that component.
        /// </summary>
        void ShowDialog(GameObject dialog)
        {
            isGameActive = false;
            dialog.SetActive(true);

            var dialogAnimation = dialog.GetComponent<dfTweenFloat>();
            dialogAnimation.StartValue = 0.0f;
            dialogAnimation.EndValue = 1.0f;
            dialogAnimation.Play();
        }

        public void ShowGameElements()
        {
            foreach (dfControl element in animatableElements)
            {
                UIUtils.Instance.PlayTweenAnimationByName(element.gameObject, "show");
            }
        }

        public void HideGameElements()
        {
            foreach (dfControl element in animatableElements)
            {
                UIUtils.Instance.PlayTweenAnimationByName(element.gameObject, "hide");
            }
        }

        /// <summary>
        /// The editor and web players test a mouse press; other platforms test every touch that
        /// began this frame. A raycast with zero direction returns the 2D collider under the point,
        /// and only one tagged as the tips button counts.
        /// </summary>
        void CheckTipsButton()
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    RaycastHit2D hit = Physics2D.Raycast(point, Vector2.zero);

                    if (hit.collider != null && hit.collider.tag.Equals(Tags.UI_TIPS_BUTTON_TAG))
                    {
                        OnTipsClicked();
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

                        if (hit.collider != null && hit.collider.tag.Equals(Tags.UI_TIPS_BUTTON_TAG))
                        {
                            OnTipsClicked();
                        }
                    }
                }
            }

        }

        void OnTipsClicked()
        {
            SoundController.Instance.PlayClick();

            if (animationDuration > 0f)
            {
                return;
            }

            // A second request while the tips panel is showing is ignored.
            if (tipsController.isTipsVisible)
                return;

            // With no tips currency left, the store opens instead and no tip is spent.
            if (Soomla.Store.StoreInventory.GetItemBalance("tips_currency") == 0)
            {
                analyticsController.LogClickStore();
                storeController.ShowStore();
                return;
            }

            // The level restarts with the same tips before a tip is spent, so the moves the panel
            // shows apply from the starting position.
            Initialize(level.id, false);
            tipsController.DecreaseTipsCount();
            tipsController.ShowTipsPanel(true);

            analyticsController.LogTips(level.id);
        }
    }

}
