using System;

namespace BelreZa
{
	/// <summary>
	/// A board place: x is the row from the bottom, y the column. Equal by value, so it serves as
	/// a Dictionary key and is found by List.Contains.
	/// </summary>
	[Serializable]
	public struct IntVector2
	{
		public int x;
		public int y;

		public IntVector2 (int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		/// <summary>
		/// The number of cells between two places on one row or column.
		/// </summary>
		public int DistanceTo (IntVector2 other)
		{
			return Math.Abs(x - other.x) + Math.Abs(y - other.y);
		}

		public override bool Equals (object obj)
		{
			return obj is IntVector2 && ((IntVector2)obj).x == x && ((IntVector2)obj).y == y;
		}

		public override int GetHashCode ()
		{
			return x * 31 + y;
		}

		public override string ToString ()
		{
			return "(" + x + ", " + y + ")";
		}
	}
}
