/*
 * Slides a target piece onto a destination cell at the shared speed, then calls a finish callback
 * once the computed duration has passed. Animate returns that duration so callers can schedule
 * around it. The callback is timed by a coroutine on the board drawer.
 */
using UnityEngine;
using System.Collections;

namespace BelreZa.Board.Animation {

	public class MoveAnimation : AbstractAnimation{

		public delegate void MoveAnimationFinishDelegate ();

		public BoardDrawer boardDrawer;
		public TargetBehavior target;
		public GameObject destinationCell;

		public MoveAnimation(BoardDrawer boardDrawer, TargetBehavior target, GameObject destinationCell) {
			this.boardDrawer = boardDrawer;
			this.target = target;
			this.destinationCell = destinationCell;
		} // MoveAnimation

		public float Animate(MoveAnimationFinishDelegate animationFinishDelegate) {
			target.ResetAnimation();

			float animationLength = 0;

			// Duration in seconds grows with distance: 2.5 units at speed 5 gives 0.5 seconds.
			float animationTime = Vector3.Distance(target.transform.position, destinationCell.transform.position) / MOVE_ANIMATION_SPEED;
			animationLength += animationTime;

			// Lifts the piece by its yOffset above the cell center and keeps its own z, so its
			// depth is unchanged.
			Vector3 toPosition = new Vector3(destinationCell.transform.position.x, destinationCell.transform.position.y + target.yOffset, target.gameObject.transform.position.z);
			Tween.MoveTo(target.gameObject.transform, toPosition).SetDuration(animationTime).Play();

			// The coroutine is hosted by boardDrawer because this plain class has no
			// StartCoroutine of its own. The callback fires after the same wait as the tween, not
			// on the tween's own completion.
			boardDrawer.StartCoroutine(OnMoveComplete(animationLength, animationFinishDelegate));

			return animationLength;
		} // Animate

		public IEnumerator OnMoveComplete(float waitTime, MoveAnimationFinishDelegate animationFinishDelegate) {
			yield return new WaitForSeconds(waitTime);
			animationFinishDelegate();
		} // OnMoveComplete

	} // MoveAnimation

} // BelreZa.Board.Animation
