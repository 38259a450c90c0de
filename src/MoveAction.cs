/*
 * Records where one target moved in a swipe and whether it entered an objective or a hole. The
 * two-argument form leaves both flags false, which marks a plain slide.
 */
using System;

namespace BelreZa
{
	public class MoveAction
	{
		public IntVector2 from;
		public IntVector2 to;
		public bool toObjective;
		public bool toHole;
	
		public MoveAction (IntVector2 from,IntVector2 to)
		{
			this.from = from;
			this.to = to;
		}
		
		public MoveAction (IntVector2 from, IntVector2 to, bool toObjective, bool toHole)
		{
			this.from = from;
			this.to = to;
			this.toObjective = toObjective;
			this.toHole = toHole;
		}
		
		public override string ToString()
		{
			return "Move Action. From " + from + " to "+to +"; With toObjective=" + toObjective + "; toHole=" + toHole;
		}
	}
}
