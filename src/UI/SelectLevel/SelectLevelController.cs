/*
 * Builds and runs the level picker: pages of level-item grids placed side by side under this
 * object, which scrolls by moving along x. Start creates every page and item, unlocks levels up to
 * the saved unlocked id, spaces pages one screen width apart and jumps to the page of the last
 * active level. Update turns a click or tap on an item into OnSelectLevel and drags the row with a
 * finger. On release, it moves one page for a quick horizontal swipe or snaps to the nearest page.
 * SetActivePage tweens the row and then marks the page dot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using BelreZa.Controllers;
using BelreZa.Utils;

namespace BelreZa.UI.SelectLevel
{
    public class SelectLevelController : MonoBehaviour
    {
        public int pageCount = 4;

        public float pagePaddings = 0.5f;
        public float pageScrollSpeed = 6;

        public IntVector2 gridSize;
        public GameObject levelPagePref;
        public GameObject levelItemPref;

        public PageIndicatorController pageIndicatorController;

        public dfControl[] showsAnimatableElements;

        public dfControl[] hidesAnimatableElements;

        List<SelectLevelPage> pages = new List<SelectLevelPage>();
        ArrayList pageIndicatorItems = new ArrayList();

        /// <summary>
        /// The camera's visible width in world units, set in InitalizeSelectLevelPanel.
        /// </summary>
        private float pageWidth;

        /// <summary>
        /// scrollMaxValue keeps its default of 0, the x that shows the first page; scrollMinValue
        /// is the x that shows the last page. Drags are clamped between the two.
        /// </summary>
        private float scrollMaxValue;
        private float scrollMinValue;

        private int selectedPageIndex = 0;

        private GameController gameController;
        private MainMenuController mainMenuController;

        void Awake()
        {
            // Looked up in Awake so both references are set before this object's Start and Update
            // use them.
            gameController = GameObject.FindGameObjectWithTag(Tags.GAME_CONTROLLER_TAG).GetComponent<GameController>();
            mainMenuController = GameObject.FindGameObjectWithTag(Tags.MAIN_MENU_CONTROLLER_TAG).GetComponent<MainMenuController>();
        }

        // Use this for initialization
        void Start()
        {
            InitalizeSelectLevelPanel();
        }


        private void InitalizeSelectLevelPanel()
        {
            int lastAvailableLevelId = GameState.GetInstance().GetUnlockedLevelId();

            // Level ids start at 1 and keep counting across pages: with a 4 by 3 grid, page 0
            // holds 1 to 12 and page 1 holds 13 to 24.
            int levelItemIndex = 1;
            for (int i = 0; i < pageCount; i++)
            {
                GameObject pageGO = GameObject.Instantiate(
                    levelPagePref, 
                    transform.parent.position + transform.localPosition, 
                    Quaternion.identity
                ) as GameObject;

                SelectLevelPage page = pageGO.GetComponent<SelectLevelPage>();
                page.gridSize = gridSize;
                page.name = "Page_" + i;
                page.transform.parent = transform;

                pages.Add(page);

                for (int r = 0; r < gridSize.x * gridSize.y; r++)
                {
                    GameObject levelItemGO = Instantiate(levelItemPref, Vector3.zero, Quaternion.identity) as GameObject;

                    SelectLevelItem levelItem = levelItemGO.GetComponent<SelectLevelItem>();
                    levelItem.name = "Level_" + levelItemIndex;
                    levelItem.transform.parent = page.transform;
                    // Items past Consts.MAX_LEVEL_ID are still created, so every grid is full, but
                    // they are hidden.
                    levelItem.gameObject.SetActive(levelItemIndex <= Consts.MAX_LEVEL_ID );

                    page.items.Add(levelItem);

                    levelItem.SetLevelId(levelItemIndex);

                    levelItem.LockLevel();

                    // Levels up to the saved unlocked id open with their saved star count; later
                    // ones stay locked.
                    if(levelItemIndex > lastAvailableLevelId)
                    {
                        // Level disabled 
                        levelItem.LockLevel();
                    }
                    else
                    {
                        levelItem.UnlockLevel(GameState.GetInstance().GetLevelStars(levelItemIndex));
                    }

                    levelItemIndex++;
                }

            }

            // orthographicSize is half the view height, so this is the visible width, and each
            // page fills one screen.
            pageWidth = Camera.main.orthographicSize * 2.0f * Camera.main.aspect;
            for (int i = 0; i < pageCount; i++)
            {
                SelectLevelPage page = pages[i];
                // Pages are built only once all their items are attached, then placed pageWidth
                // plus pagePaddings apart.
                page.CreatePage();
                page.transform.localPosition = new Vector3((pageWidth + pagePaddings) * i, page.transform.localPosition.y, page.transform.localPosition.z);
            }

            // With pageWidth 10, padding 0.5 and 4 pages, this is -31.5, the x that brings the
            // last page into view.
            scrollMinValue = -(pageWidth + pagePaddings) * (pageCount - 1);
            pageIndicatorController.SetPageCount(pageCount);

            // Example: last active level 13 with 12 levels per page gives (13 - 1) / 12 = page 1,
            // and level 12 gives page 0. This jump has no animation.
            int currentPageId = (GameState.GetInstance().GetLastActiveLevelId() - 1) / (gridSize.x * gridSize.y);
            SetActivePage(currentPageId, false);
        }

        public void OnSwipe(SwipeDirection swipeDirection)
        {
            // A rightward swipe shows the previous page and a leftward one the next; at either end
            // the swipe is ignored.
            if (swipeDirection == SwipeDirection.RIGHT && selectedPageIndex > 0)
            {
                SetActivePage(selectedPageIndex - 1);
            }
            else if (swipeDirection == SwipeDirection.LEFT && selectedPageIndex < pageCount - 1)
            {
                SetActivePage(selectedPageIndex + 1);
            }
        }

        /// <summary>
        /// activePageIndex is not range-checked here, so callers keep it within 0 to pageCount - 1.
        /// </summary>
        public void SetActivePage(int activePageIndex, bool withAnimation = true)
        {
            // Calls made while a move is running are dropped, and animated also stops Update from
            // reading input until the move ends.
            if (animated) return;

            selectedPageIndex = activePageIndex;

            float targetX = -(pageWidth + pagePaddings) * activePageIndex;

            animated = true;
            Tween.MoveTo(
                transform,
                new Vector3(
                    targetX,
                     transform.localPosition.y,
                    transform.localPosition.z
                ),
                true
            )
            .SetDuration(withAnimation ? Mathf.Abs(transform.localPosition.x - targetX) / pageScrollSpeed : 0)
            .OnCompleted((sender) =>
            {
                animated = false;
                
                pageIndicatorController.SetActivePage(activePageIndex);
            })
            .Play();
        }

        /// <summary>
        /// Distance is in world units, since finger positions are turned into world points; time is
        /// in seconds.
        /// </summary>
        private float minSwipeDist = 0.5f;
        private float maxSwipeTime = 0.3f;

        private bool isSwipe = false;
        private float fingerStartTime = 0.0f;
        private Vector3 fingerStartPos;
        private Vector3 fingerLastPos;

        /// <summary>
        /// Holds the item under the finger when the touch began. It is cleared on cancel or once
        /// the finger strays, so only a tap that starts and ends on the same item selects it.
        /// </summary>
        private SelectLevelItem selectedLevelItem = null;

        private bool animated = false;

        // Update is called once per frame
        void Update()
        {
            if (animated) return;

            // A mouse press selects at once and returns. A touch also counts as a mouse press, so
            // the press is taken only with no finger down and touches are read below.
            if (Input.touchCount == 0 && Input.GetMouseButtonDown(0))
            {
                Vector3 touchPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                RaycastHit2D hit = Physics2D.Raycast(touchPoint, Vector2.zero);
                if (hit.collider != null)
                {
                    SelectLevelItem levelItem = hit.collider.GetComponent<SelectLevelItem>();
                    if (levelItem != null) 
                    {
                        OnSelectLevel(levelItem);
                    }
                }

                return;
            }

            if (Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];

                Vector3 touchPoint = Camera.main.ScreenToWorldPoint(touch.position);
                SelectLevelItem touchLevelItem = null;
                // A ray with zero direction only tests which collider contains the point.
                RaycastHit2D hit = Physics2D.Raycast(touchPoint, Vector2.zero);
                if (hit.collider != null)
                {
                     touchLevelItem = hit.collider.GetComponent<SelectLevelItem>();
                }

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = Camera.main.ScreenToWorldPoint(touch.position);
                        fingerLastPos = fingerStartPos;

                        selectedLevelItem = touchLevelItem;
                        break;
                    case TouchPhase.Canceled:
                        isSwipe = false;
                        selectedLevelItem = null;
                        break;

                    case TouchPhase.Moved:

                        // Moving more than 0.40 units from the start turns a tap into a drag, so
                        // lifting afterwards cannot select a level.
                        if (Vector3.Distance(fingerStartPos, touchPoint) > 0.40f)
                        {
                            selectedLevelItem = null;
                        }

                        Vector3 delta = touchPoint - fingerLastPos;

                        fingerLastPos = touchPoint;

                        // The row follows the finger by its movement since the last frame, kept
                        // between the last page's x and the first page's x.
                        float xPos = Mathf.Min(Mathf.Max(transform.localPosition.x + delta.x, scrollMinValue), scrollMaxValue);

                        transform.localPosition = new Vector3(xPos, transform.localPosition.y, transform.localPosition.z);
                        break;

                    case TouchPhase.Ended:

                        // A tap selects the item and returns at once, skipping the swipe and snap
                        // logic below.
                        if (touchLevelItem != null && selectedLevelItem != null && touchLevelItem.levelId == selectedLevelItem.levelId)
                        {
                            OnSelectLevel(selectedLevelItem);
                            return;
                        }

                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touchPoint - fingerStartPos).magnitude;

                        bool needPageSnap = true;

                        // Example: a touch lasting 0.2 seconds that moved 1.5 units to the left
                        // counts as a swipe and shows the next page.
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                        {
                            Vector3 direction = touchPoint - fingerStartPos;
                            Vector3 swipeType = Vector2.zero;

                            // Ties count as vertical, and a vertical swipe or a swipe past either
                            // end leaves needPageSnap set.
                            if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                            {
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }
                            else
                            {
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }

                            if (swipeType.x != 0.0f)
                            {
                                if (swipeType.x > 0.0f && selectedPageIndex > 0)
                                {
                                    SetActivePage(selectedPageIndex - 1);
                                    needPageSnap = false;
                                }
                                else if (swipeType.x < 0.0f && selectedPageIndex < pageCount - 1)
                                {
                                    SetActivePage(selectedPageIndex + 1);
                                    needPageSnap = false;
                                }
                            }
                        }

                        if (needPageSnap)
                        {
                            // calculate nearest page
                            int nearestPageIndex = 0;
                            float nearestOffset = float.MaxValue;

                            // Page i sits at -(pageWidth + pagePaddings) * i. With a spacing of
                            // 10.5 and the row at x = -14, the offsets for pages 0 to 2 are 14,
                            // 3.5 and 7, so page 1 is chosen.
                            for (int i = 0; i < pageCount; i++)
                            {
                                float offset = Mathf.Abs(transform.localPosition.x - -(pageWidth + pagePaddings) * i);
                                if (offset < nearestOffset)
                                {
                                    nearestOffset = offset;
                                    nearestPageIndex = i;
                                }
                            }

                            SetActivePage(nearestPageIndex);
                        }

                        break;
                }
            }
        }

        public void OnMainMenu(dfControl control, dfMouseEventArgs args)
        {
            SoundController.Instance.PlayClick();
            HideSelectLevel();
            mainMenuController.ShowMainMenuElements(true);
        }

        public void OnSelectLevel(SelectLevelItem selectLevelItem)
        {
            // The click sound plays even for a locked item, which then does nothing more.
            SoundController.Instance.PlayClick();

            if(selectLevelItem.locked)
            {
                return;
            }

            HideSelectLevelElements();

            // The coroutine runs on this object, which is deactivated after the 0.5 second move
            // below. A deactivated object stops its coroutines, so this 0.2 second delay must stay
            // shorter than that move.
            StartCoroutine(Utils.Utils.Instance.RunWithDelay(0.2f, () =>
            {
                gameController.Start(selectLevelItem.levelId);
            }));

            // The page row and the dots each drop 10 units over 0.5 seconds and are then
            // deactivated.
            Tween.MoveTo(transform,
                transform.localPosition + new Vector3(0, -10f, 0),
                true
            ).SetDuration(0.5f)
           .OnCompleted((sender) =>
           {
               gameObject.SetActive(false);
           }).Play();

            Tween.MoveTo(pageIndicatorController.transform,
               pageIndicatorController.transform.localPosition + new Vector3(0, -10f, 0),
               true
           ).SetDuration(0.5f)
          .OnCompleted((sender) =>
          {
              pageIndicatorController.gameObject.SetActive(false);
          }).Play();
        }

        public void ShowSelectLevelElements()
        {
            foreach (dfControl showableElement in showsAnimatableElements)
            {
                Utils.UIUtils.Instance.PlayTweenAnimationByName(showableElement.gameObject, "show");
            }
        }

        public void HideSelectLevelElements()
        {
            foreach (dfControl hidableElement in hidesAnimatableElements)
            {
                Utils.UIUtils.Instance.PlayTweenAnimationByName(hidableElement.gameObject, "hide");
            }
        }

        public void HideSelectLevel()
        {
            // Disabled so that it takes no taps while hidden; Play enables it again.
            HideSelectLevelElements();
            enabled = false;
        }
    }
}
