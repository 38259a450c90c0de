namespace BelreZa
{
	/// <summary>
	/// The four swipes; level files spell their tips with these names.
	/// </summary>
	public enum SwipeDirection
	{
		UP,
		DOWN,
		LEFT,
		RIGHT
	}
}
