/*
 * Moves a target piece onto an objective, marks the objective as sleeping when the move tween
 * completes, then fades and shrinks the piece. Animate returns move time plus fade time. It
 * schedules a coroutine on the board drawer that passes both the target and the objective to the
 * finish callback after that total.
 */
using UnityEngine;
using System.Collections;
using DaikonForge.Tween;

namespace BelreZa.Board.Animation {
	
	public class MoveToObjectiveAnimation : AbstractAnimation{

		public delegate void MoveToObjectiveAnimationFinishDelegate (TargetBehavior target, ObjectiveBehavior objective);

		public static readonly float FADE_ANIMATION_DURATION = .3f;

		public BoardDrawer boardDrawer;
		public TargetBehavior target;
		public ObjectiveBehavior objective;

		public MoveToObjectiveAnimation(BoardDrawer boardDrawer, TargetBehavior target, ObjectiveBehavior objective) {
			this.boardDrawer = boardDrawer;
			this.target = target;
			this.objective = objective;
		} // MoveToObjectiveAnimation

		public float Animate(MoveToObjectiveAnimationFinishDelegate animationFinishDelegate) {
			target.ResetAnimation();

			float animationLength = 0;

			float animationTime = Vector3.Distance(target.transform.position, objective.transform.position) / MOVE_ANIMATION_SPEED;
			animationLength += animationTime;

			// Unlike the other move animations, the end point is half the yOffset below the
			// objective's center rather than a full yOffset above it; the piece keeps its z.
			Tween.MoveTo(target.gameObject.transform, new Vector3(objective.transform.position.x, objective.transform.position.y - target.yOffset / 2, target.gameObject.transform.position.z)).SetDuration(animationTime)
				 .OnCompleted((TweenBase sender) => {
				// Runs when the move finishes, just as the fade begins, so the objective is
				// flagged while the piece is still fading out.
				objective.GetComponent<ObjectiveBehavior>().sleep = true;
			}).Play();

			// The fade is shorter here than for holes: 0.6 seconds of travel puts the callback at
			// 0.9 seconds.
			animationLength += FADE_ANIMATION_DURATION;
			Tween.Alpha(target.gameObject.GetComponent<SpriteRenderer>()).SetStartValue(1f).SetEndValue(0f).SetDelay(animationTime).SetDuration(FADE_ANIMATION_DURATION).Play();
			Tween.ScaleTo(target.transform, new Vector3(.3f, .3f, .3f)).SetDelay(animationTime).SetDuration(FADE_ANIMATION_DURATION).Play();

			boardDrawer.StartCoroutine(OnMoveComplete(animationLength, animationFinishDelegate));

			return animationLength;
		} // Animate

		public IEnumerator OnMoveComplete(float waitTime, MoveToObjectiveAnimationFinishDelegate animationFinishDelegate) {
			yield return new WaitForSeconds(waitTime);
			// Passes back the same target and objective this animation was built with, so one
			// callback can serve many animations.
			animationFinishDelegate(target, objective);
		} // OnMoveComplete

	} // MoveToObjectiveAnimation

} // BelreZa.Board.Animation
