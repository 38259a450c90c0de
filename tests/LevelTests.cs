using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BelreZa.Tests
{
	/// <summary>
	/// Level.MakeMove's rules on tests/Resources/level_901.txt, one row a rule, all swiped right.
	/// </summary>
	public class LevelTests
	{
		[Fact]
		public void FileIsParsedBottomRowFirst()
		{
			Level level = new Level(901);

			Assert.Equal(new IntVector2(5, 5), level.boardSize);
			Assert.Equal(new[] { SwipeDirection.RIGHT, SwipeDirection.LEFT }, level.optimalSolutionTips);
			Assert.Equal(new List<IntVector2> { new IntVector2(3, 2) }, level.obstacles);
			Assert.Equal(new List<IntVector2> { new IntVector2(1, 2) }, level.objectives);
			Assert.Equal(new List<IntVector2> { new IntVector2(0, 2) }, level.holes);
			Assert.Equal(7, level.targets.Count);
		}

		[Fact]
		public void EveryPieceSlidesUntilItStops()
		{
			Level level = new Level(901);

			Dictionary<IntVector2, MoveAction> moves = level.MakeMove(SwipeDirection.RIGHT).ToDictionary(m => m.from);

			// To the edge when nothing is ahead.
			AssertMove(moves[new IntVector2(4, 0)], new IntVector2(4, 4), false, false);
			// Before an obstacle.
			AssertMove(moves[new IntVector2(3, 0)], new IntVector2(3, 1), false, false);
			// Before a piece placed earlier in the same swipe.
			AssertMove(moves[new IntVector2(2, 1)], new IntVector2(2, 4), false, false);
			AssertMove(moves[new IntVector2(2, 0)], new IntVector2(2, 3), false, false);
			// Into the objective, which then blocks the piece behind.
			AssertMove(moves[new IntVector2(1, 1)], new IntVector2(1, 2), true, false);
			AssertMove(moves[new IntVector2(1, 0)], new IntVector2(1, 1), false, false);
			// Into the hole.
			AssertMove(moves[new IntVector2(0, 0)], new IntVector2(0, 2), false, true);

			Assert.Empty(level.objectives);
			Assert.Equal(new List<IntVector2> { new IntVector2(1, 2) }, level.lockedObjectives);
			Assert.Equal(5, level.targets.Count);
			Assert.DoesNotContain(new IntVector2(0, 2), level.targets);
		}

		private static void AssertMove(MoveAction move, IntVector2 to, bool toObjective, bool toHole)
		{
			Assert.Equal(to, move.to);
			Assert.Equal(toObjective, move.toObjective);
			Assert.Equal(toHole, move.toHole);
		}
	}
}
