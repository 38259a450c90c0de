/*
 * Checks GameState's progress rules and its save format: one PlayerPrefs string under "st", the
 * Base64 of ASCII text that alternates keys and values between semicolons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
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
			// xUnit builds a new instance for each test, so each test starts on its own empty save
			// file.
			PlayerPrefs.FilePath = Path.GetTempFileName();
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
		public void SaveIsBase64OfKeysAndValuesUnderSt()
		{
			GameState state = new GameState();
			state.SetMusicState(false);
			state.UnlockLevel(7);
			state.SaveState();

			string text = Encoding.ASCII.GetString(Convert.FromBase64String(PlayerPrefs.GetString("st")));
			string[] items = text.Split(';');
			Dictionary<string, string> pairs = new Dictionary<string, string>();
			for (int i = 0; i < items.Length; i += 2)
			{
				pairs.Add(items[i], items[i + 1]);
			}
			// Only the two values changed from their start appear, so untouched settings are not
			// written.
			Assert.Equal(new Dictionary<string, string> { { "kSettingsMusic", "False" }, { "kUnlockedLevelId", "7" } }, pairs);
		}

		[Theory]
		[InlineData("kUnlockedLevelId;9;kSettingsSounds;False;kUnlockedLevelId;4")]
		[InlineData("kUnlockedLevelId;4;kSettingsSounds;False;kUnlockedLevelId;9")]
		public void LoadReadsThePairsAndTheLargerDuplicateWins(string text)
		{
			PlayerPrefs.SetString("st", Convert.ToBase64String(Encoding.ASCII.GetBytes(text)));

			GameState loaded = new GameState();

			// Both orders give 9, so of two entries for one key the larger wins, not the later.
			Assert.Equal(9, loaded.GetUnlockedLevelId());
			Assert.False(loaded.IsSoundsOn());
		}

		[Fact]
		public void AchievementsAreKeptAsTruncatedPercentsThroughASave()
		{
			GameState state = new GameState();
			state.AddAchievement("a", 0.257f);
			// 0.257 is kept as 25, a whole percent cut down rather than rounded.
			Assert.Equal(25, state.GetAchievements()["a"]);
			state.AddAchievement("b", 1f);
			state.AddAchievement("a", 0.5f);
			state.SaveState();

			// Assigning the path again, as Scene.Saved does, makes the next GameState read the
			// file back from disk.
			PlayerPrefs.FilePath = PlayerPrefs.FilePath;

			Assert.Equal(new Dictionary<string, int> { { "a", 50 }, { "b", 100 } }, new GameState().GetAchievements());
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
