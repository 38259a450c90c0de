namespace BelreZa
{
	/// <summary>
	/// Told by BoardDrawer when a piece fills an objective or falls into a hole.
	/// </summary>
	public interface IGameStateListener
	{
		void OnGetTarget(bool loseSwipe);

		void OnLose();
	}
}
