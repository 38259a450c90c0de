using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelreZa.Tests
{
	/// <summary>
	/// GameState's save and load through PlayerPrefs, each test on a fresh save file.
	/// </summary>
	public class GameStateTests
	{
		public GameStateTests()
		{
			PlayerPrefs.FilePath = Path.GetTempFileName();
		}

		[Fact]
		public void SavedProgressIsLoadedAgain()
		{
			GameState state = new GameState();
			state.SetMusicState(false);
			state.SetLevelStars(3, 2);
			state.UnlockLevel(4);
			state.SetLastActiveLevelId(3);
			state.SaveState();

			PlayerPrefs.FilePath = PlayerPrefs.FilePath;
			GameState loaded = new GameState();

			Assert.False(loaded.IsMusicOn());
			Assert.True(loaded.IsSoundsOn());
			Assert.Equal(2, loaded.GetLevelStars(3));
			Assert.Equal(2, loaded.GetTotalScore());
			Assert.Equal(4, loaded.GetUnlockedLevelId());
			Assert.Equal(3, loaded.GetLastActiveLevelId());
		}

		[Fact]
		public void StarsAreKeptOnlyWhenBetter()
		{
			GameState state = new GameState();

			Assert.True(state.SetLevelStars(5, 2));
			Assert.False(state.SetLevelStars(5, 1));
			Assert.True(state.SetLevelStars(5, 3));
			Assert.Equal(3, state.GetLevelStars(5));
			Assert.Equal(3, state.GetTotalScore());
		}

		[Fact]
		public void UnlockedLevelOnlyRises()
		{
			GameState state = new GameState();

			Assert.Equal(1, state.GetUnlockedLevelId());
			Assert.True(state.UnlockLevel(10));
			Assert.False(state.UnlockLevel(5));
			Assert.Equal(10, state.GetUnlockedLevelId());
		}
	}
}
