/*
 * Plays random cat animations on the main menu. Update counts a delay down, then picks a non-idle
 * animation id different from the last one, writes it to the Animator and stops counting.
 * OnAnimationFinished resets the id to idle, sets a new 1 to 2 second delay and restarts the
 * countdown. CloseEyes and OpenEyes set the eye bool on each eyelash animator.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace BelreZa.Animation
{
    public class MainMenuCatAnimationControllerAnim : MonoBehaviour
    {
        private enum CatAnimations
        {
            IDLE, 
            BITE,
            EARS,
            WINK
        }


        private const string ANIMATION_ID_PARAMETER = "animationId";
        private const string EYE_OPENED_PARAMETER = "eyeOpened";
        
        /// <summary>
        /// Starts at -1, which no pick can equal, so the first choice never rerolls.
        /// </summary>
        private int previouslyAnimationId = -1;
        public Animator[] eyelashesAnimators;
        
        /// <summary>
        /// Starts at zero, so the first Update already picks an animation.
        /// </summary>
        private float changeAnimationDelay;
        private bool animationRunning;
        
        private Animator animator;

        void Start()
        {
            animator = GetComponent<Animator>();
        }

        void Update()
        {
            if (animationRunning)
            {
                return;
            }

            changeAnimationDelay -= Time.deltaTime;

            if (changeAnimationDelay <= 0f)
            {
                var animationCount = Enum.GetNames(typeof(CatAnimations)).Length;
                // The integer overload excludes the maximum, so four enum names give 1 to 3 and
                // IDLE (0) is never picked.
                var animationIndex = Random.Range(1, animationCount);
                
                // Rerolls so the same animation never plays twice in a row.
                while (animationIndex == previouslyAnimationId)
                {
                    animationIndex = Random.Range(1, animationCount);
                }

                previouslyAnimationId = animationIndex;
                animator.SetInteger(ANIMATION_ID_PARAMETER, animationIndex);
                animationRunning = true;
            }
        }

        public void CloseEyes()
        {
            foreach (var eyelashAnimator in eyelashesAnimators)
            {
                eyelashAnimator.SetBool(EYE_OPENED_PARAMETER, false);
            }
        }

        public void OpenEyes()
        {
            foreach (var eyelashAnimator in eyelashesAnimators)
            {
                eyelashAnimator.SetBool(EYE_OPENED_PARAMETER, true);
            }
        }

        public void OnAnimationFinished()
        {
            // Zero is IDLE.
            animator.SetInteger(ANIMATION_ID_PARAMETER, 0);
            changeAnimationDelay = Random.Range(1f, 2f);
            animationRunning = false;
        }
    }
}
