/*
 * Moves a target piece onto a hole, then fades and shrinks it. Animate returns the total time and
 * invokes a finish callback after it through a coroutine on the board drawer. The move and the
 * fade are separate tweens, and the fade is delayed by the move time so they play one after the
 * other.
 */
using UnityEngine;
using System.Collections;

namespace BelreZa.Board.Animation {

	public class MoveToHoleAnimation : AbstractAnimation{

		public delegate void MoveToHoleAnimationFinishDelegate ();

		public static readonly float FADE_ANIMATION_DURATION = .5f;

		public BoardDrawer boardDrawer;
		public MoveAction moveAction;
		public TargetBehavior target;
		public GameObject hole;

		public MoveToHoleAnimation(BoardDrawer boardDrawer, TargetBehavior target, GameObject hole) {
			this.boardDrawer = boardDrawer;
			this.target = target;
			this.hole = hole;
		} // MoveToHoleAnimation

		public float Animate(MoveToHoleAnimationFinishDelegate animationFinishDelegate) {
			target.ResetAnimation();

			float animationLength = 0;

			// Same distance-over-speed timing as a plain move: 2 units at speed 5 take 0.4
			// seconds.
			float animationTime = Vector3.Distance(target.transform.position, hole.transform.position) / MOVE_ANIMATION_SPEED;

			// Targets yOffset above the hole's center, keeping the piece's current z.
			Vector3 toPosition = new Vector3(hole.transform.position.x, hole.transform.position.y + target.yOffset, target.gameObject.transform.position.z);
			animationLength += animationTime;
			Tween.MoveTo(target.gameObject.transform, toPosition).SetDuration(animationTime).Play();

			// Total length is travel plus fade, so 1 second of travel puts the callback at 1.5
			// seconds.
			animationLength += FADE_ANIMATION_DURATION;
			// Fade and shrink both start when the move ends and both last FADE_ANIMATION_DURATION,
			// so they finish together with the wait given to the coroutine.
			Tween.Alpha(target.gameObject.GetComponent<SpriteRenderer>()).SetStartValue(1f).SetEndValue(0f).SetDelay(animationTime).SetDuration(FADE_ANIMATION_DURATION).Play();
			Tween.ScaleTo(target.transform, new Vector3(.3f, .3f, .3f)).SetDelay(animationTime).SetDuration(FADE_ANIMATION_DURATION).Play();

			boardDrawer.StartCoroutine(OnMoveComplete(animationLength, animationFinishDelegate));

			return animationLength;
		} // Animate

		public IEnumerator OnMoveComplete(float waitTime, MoveToHoleAnimationFinishDelegate animationFinishDelegate) {
			yield return new WaitForSeconds(waitTime);
			animationFinishDelegate();
		} // OnMoveComplete

	} // MoveToHoleAnimation

} // BelreZa.Board.Animation
