using Xunit;

namespace BelreZa.Tests
{
	/// <summary>
	/// Every level_N.txt loads and its own solution tips win it by Level.MakeMove.
	/// </summary>
	public class LevelDataTests
	{
		[Fact]
		public void EveryLevelIsWonByItsOwnTips()
		{
			for (int id = 1; id <= Consts.MAX_LEVEL_ID; id++)
			{
				Level level = new Level(id);
				foreach (SwipeDirection direction in level.optimalSolutionTips)
				{
					foreach (MoveAction action in level.MakeMove(direction))
					{
						Assert.False(action.toHole, "level " + id + ": a piece falls into a hole");
					}
				}
				Assert.True(level.targets.Count == 0, "level " + id + ": pieces are left");
			}
		}
	}
}
