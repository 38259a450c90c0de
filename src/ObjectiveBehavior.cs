/*
 * Plays random idle animations: when a countdown expires, Update picks idle variant 1 or 2 and
 * waits until OnIdleAnimationFinished resets the parameter and draws a new delay. Setting sleep
 * pauses this cycle and passes the flag to the animator.
 */
using UnityEngine;
using System;


namespace BelreZa
{
		public class ObjectiveBehavior : MonoBehaviour {

				private const string IDLE_ANIMATOR_PARAMETER = "idle";
				private const string SLEEP_ANIMATOR_PARAMETER = "sleep";

				/// <summary>
				/// Minimum (x) and maximum (y) seconds between idle animations.
				/// </summary>
				public Vector2 idleAnimationDelay = new Vector2(0.5f, 1);
				private bool _sleep = false;
				Animator animator;
				float idleDelayTimer;
				private bool animated = false;

				public bool sleep {
						get {
								return _sleep;
						}
						set {
								_sleep = value;
								animator.SetBool (SLEEP_ANIMATOR_PARAMETER, _sleep);
						}
				}

				// Use this for initialization
				void Start () {
						animator = GetComponent<Animator> ();
				}
	
				// Update is called once per frame
				void Update () {
						if (_sleep || animated)
								return;

						idleDelayTimer -= Time.deltaTime;
						if (idleDelayTimer <= 0) {
								// Integer Range excludes 100, so draws 1 to 69 of 1 to 99 pick
								// variant 1.
								if (UnityEngine.Random.Range (1, 100) < 70) {
										animator.SetInteger (IDLE_ANIMATOR_PARAMETER, 1);
								} else {
										animator.SetInteger (IDLE_ANIMATOR_PARAMETER, 2);
								}
								animated = true;
						}
				}

				public void OnIdleAnimationFinished() {
						animated = false;
						animator.SetInteger (IDLE_ANIMATOR_PARAMETER, 0);
						idleDelayTimer = UnityEngine.Random.Range (idleAnimationDelay.x, idleAnimationDelay.y);
				}
		}
}
