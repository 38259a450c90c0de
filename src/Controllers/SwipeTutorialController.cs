/*
 * Shows a looping cursor that swipes along a fixed path for early levels, one path segment per
 * step. SetLevelId picks the path and speed, StartTutorial begins at step 0, and NextStep
 * advances. Asking for a step past the last segment stops the tutorial. Pausing destroys the
 * cursor but keeps the step, so ResumeTutorial can rebuild it. Every public method does nothing
 * for levels above LEVELS_WITH_TUTORIALS_COUNT.
 */
using UnityEngine;
using BelreZa.Board.Animation;
using DaikonForge.Tween;

namespace BelreZa.Controllers {
	public class SwipeTutorialController : MonoBehaviour {

		public GameObject cursorPrefab;
		/// <summary>
		/// World points; step n animates the cursor from path[n] to path[n+1].
		/// </summary>
		public Vector2[] path;
		public float moveAnimationSpeed = 2f;
		public static readonly int LEVELS_WITH_TUTORIALS_COUNT = 2;

		private int levelId;
		private int stepNumber;
		private GameObject cursorGameObject;
		private TweenGroup tweenGroup;
		/// <summary>
		/// Gates SetStepNumber, so steps only draw between StartTutorial and StopTutorial.
		/// </summary>
		private bool initialized;

		void Start () {
			initialized = false;
		} // Start


		void Update () {
		} // Update

		public void SetLevelId(int levelId) {
			// Clears the previous level's cursor first; the guard inside still uses the old
			// levelId.
			StopTutorial();

			this.levelId = levelId;
			if (levelId == 1) { 										//CATS tutorial
				path = new Vector2[]{new Vector2(-2.168f, 0.92f), 
									new Vector2(-2.168f, -1.27f), 
									new Vector2(0.19f, -1.27f)};
				// Levels other than 1 and 2 keep whatever path and speed were already set.
				moveAnimationSpeed = 4f;
			} else if (levelId == 2)  {									//SWEETS tutorial
				path = new Vector2[]{new Vector2(-2.17f, 2.16f), 
									new Vector2(-2.17f, -2.33f), 
									new Vector2(2.16f, -2.33f), 
									new Vector2(2.16f, 2.14f)};
				moveAnimationSpeed = 5f;
			}
		} // SetLevelId

		public void StartTutorial() {
			if (levelId > LEVELS_WITH_TUTORIALS_COUNT) {
				return;
			}
			initialized = true;
			SetStepNumber(0);
		} // StartTutorial

		public void StopTutorial() {
			if (levelId > LEVELS_WITH_TUTORIALS_COUNT) {
				return;
			}
			// reset and hide
			initialized = false;
			if (tweenGroup != null) {
				tweenGroup.Stop();
				tweenGroup = null;
			}

			if (cursorGameObject != null) {
				Destroy(cursorGameObject);
				cursorGameObject = null;
			}
		} // StopTutorial

		/// <summary>
		/// Unlike StopTutorial it leaves initialized set, so ResumeTutorial can redraw the current
		/// step.
		/// </summary>
		public void PauseTutorial() {
			if (levelId > LEVELS_WITH_TUTORIALS_COUNT) {
				return;
			}

			if (tweenGroup != null) {
				tweenGroup.Stop();
				tweenGroup = null;
			}

			if (cursorGameObject != null) {
				Destroy(cursorGameObject);
				cursorGameObject = null;
			}
		} // PauseTutorial

		public void ResumeTutorial() {
			if (levelId > LEVELS_WITH_TUTORIALS_COUNT) {
				return;
			}
			SetStepNumber(stepNumber);
		} // ResumeTutorial

		public void NextStep() {
			if (levelId > LEVELS_WITH_TUTORIALS_COUNT) {
				return;
			}

			if (tweenGroup != null) {
				tweenGroup.Stop();
				tweenGroup = null;
			}
			SetStepNumber(stepNumber + 1);
		} // NextStep

		public void SetStepNumber(int stepNumber) {
			if (levelId > LEVELS_WITH_TUTORIALS_COUNT || !initialized) {
				return;
			}

			// A path of n points has n-1 segments: with 3 points, steps 0 and 1 animate and step 2
			// ends the tutorial.
			if (stepNumber >= path.Length - 1) {
				StopTutorial();
				return;
			}

			this.stepNumber = stepNumber;
			// Tears down the previous step's tween and cursor before a new cursor is made.
			if (cursorGameObject != null) {
				if (tweenGroup != null) {
					tweenGroup.Stop();
					tweenGroup = null;
				}
				Destroy(cursorGameObject);
				cursorGameObject = null;
			}

			// The cursor is parented to this object and placed at this object's z.
			cursorGameObject = (GameObject)Instantiate(cursorPrefab, new Vector3(path[stepNumber].x, path[stepNumber].y, transform.position.z), Quaternion.identity);
			cursorGameObject.transform.parent = transform;

			AnimateCursor(path[stepNumber], path[stepNumber + 1]);
		} // SetStepNumber
					
		private void AnimateCursor(Vector2 startPosition, Vector2 endPosition) {
			// Tween 1 snaps to the start with zero duration so each loop restarts there. The
			// cursor then shrinks to 0.8 as a press, travels the segment at moveAnimationSpeed,
			// and grows back. Level 1 step 0 covers 2.19 units at 4 per second, about 0.55
			// seconds.
			var tween1 = cursorGameObject.transform.TweenPosition().SetEndValue(new Vector3(startPosition.x, startPosition.y, transform.position.z)).SetDuration(0);
			var tween2 = cursorGameObject.transform.TweenScale().SetEndValue(new Vector3(.8f, .8f, .8f)).SetDuration(.3f);
			var tween3 = cursorGameObject.transform.TweenPosition().SetEndValue(new Vector3(endPosition.x, endPosition.y, transform.position.z)).SetDuration(Vector2.Distance(startPosition, endPosition) / moveAnimationSpeed);
			var tween4 = cursorGameObject.transform.TweenScale().SetStartValue(new Vector3(.8f, .8f, .8f)).SetEndValue(new Vector3(1f, 1f, 1f)).SetDuration(.3f);

			// The sequence repeats up to 100 times unless a step change or stop ends it first.
			tweenGroup = new TweenGroup().SetMode (TweenGroupMode.Sequential).AppendTween(tween1).AppendTween(tween2).AppendTween(tween3).AppendTween(tween4).SetLoopType(TweenLoopType.Loop).SetLoopCount(100);
			tweenGroup.Play();
		} // AnimateCursor

	} // SwipeTutorialController

} // BelreZa.Controllers
