/*
 * Turns input into four-way swipe events for a single listener. In the Windows editor and the web
 * players, the arrow keys stand in for swipes and touches are not read. Elsewhere, each touch
 * start records its time and screen position. On lift, the gesture counts only if it lasted less
 * than maxSwipeTime and travelled more than minSwipeDist. The larger of the horizontal and
 * vertical travel picks the one direction passed to the listener.
 */
using UnityEngine;

namespace BelreZa
{
    public class SwipeRecognizer : MonoBehaviour
    {
        /// <summary>
        /// Assigned from outside; while it is null, Update returns before reading any input.
        /// </summary>
        public ISwipeRecongrizerListener listener;

        Vector2 fingerStartPos  = Vector2.zero;

        /// <summary>
        /// The start time, start position and this flag are shared by all touches, so a second
        /// finger that begins overwrites the first finger's start.
        /// </summary>
        bool isSwipe = false;
        float fingerStartTime = 0.0f;

        /// <summary>
        /// Distance in screen pixels, since touch positions are in pixels; time in seconds of
        /// Time.time.
        /// </summary>
        float minSwipeDist  = 50.0f;
        float maxSwipeTime = 0.5f;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (listener == null) return;

            if (Application.platform == RuntimePlatform.WindowsEditor
                || Application.platform == RuntimePlatform.OSXWebPlayer
                || Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                // The else-if chain reports at most one arrow key per frame, checking up first.
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    listener.OnSwipe(SwipeDirection.UP);
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    listener.OnSwipe(SwipeDirection.RIGHT);
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    listener.OnSwipe(SwipeDirection.DOWN);
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    listener.OnSwipe(SwipeDirection.LEFT);
                }
                return;
            }

            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:

                            isSwipe = true;
                            fingerStartTime = Time.time;
                            fingerStartPos = touch.position;

                            break;
                        case TouchPhase.Canceled:

                            isSwipe = false;
                            break;

                        case TouchPhase.Ended:

                            // Example: a touch that began at 1.2 s and ends at 1.5 s after moving
                            // 120 pixels lasts 0.3 s, which is under 0.5 and over 50, so it is a
                            // swipe.
                            float gestureTime = Time.time - fingerStartTime;
                            float gestureDist = (touch.position - fingerStartPos).magnitude;

                            if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist)
                            {
                                Vector2 direction = touch.position - fingerStartPos;
                                Vector2 swipeType = Vector2.zero;

                                // Ties go to the vertical branch, so a perfectly diagonal move of
                                // (80, 80) is reported as UP.
                                if (Mathf.Abs(direction.x) > Mathf.Abs(direction.y))
                                {
                                    swipeType = Vector2.right * Mathf.Sign(direction.x);
                                }
                                else
                                {
                                    swipeType = Vector2.up  * Mathf.Sign(direction.y);
                                }

                                // swipeType is a unit vector on one axis only, so just one of
                                // these two blocks reports a direction.
                                if (swipeType.x != 0.0f)
                                {
                                    if (swipeType.x > 0.0f)
                                    {
                                        listener.OnSwipe(SwipeDirection.RIGHT);
                                    }
                                    else
                                    {
                                        //	MOVE LEFT
                                        listener.OnSwipe(SwipeDirection.LEFT);
                                    }
                                }

                                if (swipeType.y != 0.0f)
                                {
                                    if (swipeType.y > 0.0f)
                                    {    
                                        // MOVE UP
                                        listener.OnSwipe(SwipeDirection.UP);
                                    }
                                    else
                                    {
                                        // MOVE DOWN
                                        listener.OnSwipe(SwipeDirection.DOWN);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
