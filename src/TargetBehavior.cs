/*
 * Plays a target's active animation at random intervals. Update counts down a delay drawn between
 * activeAnimationDelay.x and .y seconds, then sets the animator's active flag and stops counting.
 * OnActionAnimationFinished clears the flag and draws a new delay. ResetAnimation does the same
 * and also restarts the idle state.
 */
using UnityEngine;

namespace BelreZa
{
    public class TargetBehavior : MonoBehaviour
    {
        const string ACTIVE_ANIMATOR_PARAMETER = "active";

        public Vector2 activeAnimationDelay = new Vector2(3, 5);
        public float yOffset = 0;
        
        private bool _active;

        /// <summary>
        /// The setter writes to the animator fetched in Start, so it needs Start to have run.
        /// </summary>
        public bool active 
        {
            get
            {
                return _active;
            }
            set
            {
                _active = value;
                animator.SetBool(ACTIVE_ANIMATOR_PARAMETER, active);
            }
        }

        private Animator animator;

        private float idleDelayTimer = 0;
        private bool animated = false;


        void Start()
        {
            animator = GetComponent<Animator>();
            
            idleDelayTimer = Random.Range( activeAnimationDelay.x, activeAnimationDelay.y);
        }

        void Update()
        {
            if (animated) return;

            idleDelayTimer -= Time.deltaTime;
            if (idleDelayTimer <= 0.0f)
            {
                active = true;
                animated = true;
            }
        }

        public void OnActionAnimationFinished()
        {
            animated = false;
            active = false;
            
            idleDelayTimer = Random.Range(activeAnimationDelay.x, activeAnimationDelay.y);
        }

        public void ResetAnimation()
        {
            OnActionAnimationFinished();

            // Layer -1 plays the first state named idle, from normalized time 0.
            animator.Play("idle", -1, 0);
        }
    }
}
