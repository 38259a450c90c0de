/*
 * Shared base for board animations, supplying the move speed subclasses use to time their tweens.
 */
using UnityEngine;

namespace BelreZa.Board.Animation {
	
	public abstract class AbstractAnimation {

		public static readonly float MOVE_ANIMATION_SPEED = 5f;

		protected AbstractAnimation () {
			
		}
	} // AbstractAnimation

} // BelreZa.Board.Animation
