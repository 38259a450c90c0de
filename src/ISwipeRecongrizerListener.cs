namespace BelreZa
{
	/// <summary>
	/// Told by SwipeRecognizer of each recognised swipe.
	/// </summary>
	public interface ISwipeRecongrizerListener
	{
		void OnSwipe(SwipeDirection swipeDirection);
	}
}
