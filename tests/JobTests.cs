using System.Linq;
using BelreZa.Controllers;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace BelreZa.Tests
{
	/// <summary>
	/// One test for each job of the game, played from the start: the example as a process on a fresh
	/// save, or scene 0 built in this process where the result is held only in components or a
	/// stand-in's test switch is needed.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// Opens level 1, closes its tutorial dialog and swipes down then right; as commands 1 to 5
		/// of a run, screens[3] is the board, screens[4] follows the first swipe and screens[5] the
		/// win.
		/// </summary>
		private static readonly string[] WinLevel1 = { "tap Play", "tap Level_1", "click TutorialButton", "down", "right" };

		/// <summary>
		/// The first tile row of the level page when only level 1 is open; X marks a locked level.
		/// </summary>
		private const string Level1Tiles = "|    1      X      X   |";

		/// <summary>
		/// The same row after level 1 is won with three stars: level 2 opens and the 3 under level
		/// 1 is its star count.
		/// </summary>
		private const string Level1WonTiles = "|    1      2      X   |\n|    3                 |";

		/// <summary>
		/// A fresh folder whose save holds what the action puts in it.
		/// </summary>
		private static string Seeded(System.Action<GameState> seed)
		{
			string folder = App.NewFolder();
			// Points PlayerPrefs at this folder's own file before reading, so the seed changes
			// only this folder's save.
			GameState state = App.Saved(folder);
			seed(state);
			// Written to disk so the process started later in this folder loads the seeded
			// progress.
			state.SaveState();
			return folder;
		}

		private static string Tips4Folder(bool initialTipsReceived)
		{
			return Seeded(s =>
			{
				s.UnlockLevel(4);
				s.SetTutorialShowed(true);
				s.SetTipsTutorialShowed(true);
				// Both tutorials are marked shown so no dialog interrupts level 4; with
				// initialTipsReceived false the player has 3 tips there, as Job17 shows, and with
				// true none.
				s.SetInitialTipsReceived(initialTipsReceived);
			});
		}

		[Fact]
		public void Job01_Start_ShowsMenuWithSavedSettingsAndLogsAnalytics()
		{
			// The before action runs on the shared GameState before scene 0 is built, so the menu
			// starts with music and sound already off.
			using (Scene scene = new Scene(s => { s.SetMusicState(false); s.SetSoundsState(false); }))
			{
				// Carriage returns are dropped so the prefix check holds where the log ends lines
				// with CRLF.
				Assert.StartsWith("GA session start\nGA screen: Main Menu Screen\n", scene.Log.Replace("\r", ""));
				Assert.Contains("C", scene.Screen);
				Assert.Contains("P", scene.Screen);
				Assert.Equal("mm_music_disabled", Scene.Control<dfButton>("MusicButton").BackgroundSprite);
				Assert.Equal("mm_sound_disabled", Scene.Control<dfButton>("SoundButton").BackgroundSprite);
				Assert.True(Scene.Control<AudioSource>("Music").mute);
				Assert.True(Scene.Control<AudioSource>("Sound").mute);
				Assert.IsType<PlayGamesPlatform>(Social.Active);
				Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
			}
		}

		[Fact]
		public void Job02_MusicOnOff_FlipsSavesMutesAndSwapsTheSprite()
		{
			using (Scene scene = new Scene(s => s.SetMusicState(true)))
			{
				scene.Click("MusicButton");
				Assert.Equal("mm_music_disabled", Scene.Control<dfButton>("MusicButton").BackgroundSprite);
				Assert.True(Scene.Control<AudioSource>("Music").mute);
				// Scene.Saved rereads the file, so this shows each flip is written at once.
				Assert.False(Scene.Saved().IsMusicOn());

				scene.Click("MusicButton");
				Assert.Equal("mm_music", Scene.Control<dfButton>("MusicButton").BackgroundSprite);
				Assert.False(Scene.Control<AudioSource>("Music").mute);
				Assert.True(Scene.Saved().IsMusicOn());
			}
		}

		[Fact]
		public void Job03_SoundOnOff_FlipsSavesMutesAndSwapsTheSprite()
		{
			using (Scene scene = new Scene(s => s.SetSoundsState(true)))
			{
				scene.Click("SoundButton");
				Assert.Equal("mm_sound_disabled", Scene.Control<dfButton>("SoundButton").BackgroundSprite);
				Assert.True(Scene.Control<AudioSource>("Sound").mute);
				Assert.False(Scene.Saved().IsSoundsOn());

				scene.Click("SoundButton");
				Assert.Equal("mm_sound", Scene.Control<dfButton>("SoundButton").BackgroundSprite);
				Assert.False(Scene.Control<AudioSource>("Sound").mute);
				Assert.True(Scene.Saved().IsSoundsOn());
			}
		}

		[Fact]
		public void Job04_Play_ShowsTheTilesOfTheLastPlayedLevelsPage()
		{
			// Level 14 is open and last played, so Play opens the page that holds it; level 13
			// shows its 2 stars under its tile.
			string folder = Seeded(s =>
			{
				s.UnlockLevel(14);
				s.SetLevelStars(13, 2);
				s.SetLastActiveLevelId(14);
			});

			string[] screens = App.Run(folder, "tap Play");

			Assert.Contains("GA screen: Select Level Screen", screens[1]);
			Assert.Contains("|   13     14      X   |\n|    2                 |", screens[1]);
			Assert.Contains("|    X      X      X   |", screens[1]);
			// The second of nine page dots is marked; Job05 shows pages of four rows of three, so
			// levels 13 and 14 fall on page two.
			Assert.Contains("|   - o - - - - - - -  |", screens[1]);
			Assert.Contains("SelectLevelLabel: label \"Select a level\"", screens[1]);
			Assert.DoesNotContain("Logo", screens[1]);
			// The Play button's letter has left the text view, so the menu is gone.
			Assert.DoesNotContain("P", App.View(screens[1]));
		}

		[Fact]
		public void Job05_PageThroughLevels_SwipeSnapsToThePageAndTheDotFollows()
		{
			// Two left swipes from the first page reach the third and a right swipe comes back to
			// the second; on a fresh save the second page is all locked, hence four rows of X
			// tiles.
			string[] screens = App.RunAs("--android", "en_US.UTF-8", App.NewFolder(), "tap Play", "left", "left", "right");

			Assert.Contains("|   - o - - - - - - -  |", screens[2]);
			Assert.DoesNotContain(Level1Tiles, screens[2]);
			Assert.Equal(4, screens[2].Split("|    X      X      X   |").Length - 1);
			Assert.Contains("|   - - o - - - - - -  |", screens[3]);
			Assert.Contains("|   - o - - - - - - -  |", screens[4]);
		}

		[Fact]
		public void Job06_BackFromLevelSelection_ShowsTheMainMenu()
		{
			string[] screens = App.Run(App.NewFolder(), "tap Play", "click BackButton");

			Assert.Contains("Logo: sprite logo", screens[2]);
			Assert.Contains("MusicButton: button mm_music", screens[2]);
			Assert.DoesNotContain("SelectLevelLabel", screens[2]);
			Assert.DoesNotContain("X", screens[2]);
			// The Play button is back in the text view.
			Assert.Contains("P", App.View(screens[2]));
		}

		[Fact]
		public void Job07_PickALevel_DrawsTheBoardHeaderAndTipsAndSavesIt()
		{
			using (Scene scene = new Scene(s => s.UnlockLevel(4)))
			{
				scene.Tap("Play");
				scene.Tap("Level_4");

				Assert.Contains("GA screen: Game Screen. Level = 4", scene.Log);
				// Three rows of level 4's board as the text view draws them.
				Assert.Contains(".   S  #\n", scene.Screen);
				Assert.Contains(".   #  .\n", scene.Screen);
				Assert.Contains(".   F  .\n", scene.Screen);
				Assert.Equal(10, EngineHost.FindAll<Transform>().Count(t => t.name.StartsWith("Border_") && t.gameObject.activeInHierarchy));
				Assert.Equal("4", Scene.Control<dfLabel>("LevelLabel").Text);
				// Level 4 starts with 9 energy; Job08 shows one is spent per swipe.
				Assert.Equal(9, Scene.Control<dfProgressBar>("EnergyBar").Value);
				Assert.Equal(3, EngineHost.FindAll<dfSprite>().Count(s => s.name.StartsWith("Star") && s.gameObject.activeInHierarchy));
				Transform tips = Scene.Control<Transform>("TipsPanel");
				// Each z angle is rounded and taken mod 360, so an angle read back as 359.9999
				// rounds to 360 and compares as 0.
				Assert.Equal(new[] { 180f, 270f, 0f }, tips.Cast<Transform>().Select(t => (float)System.Math.Round(t.eulerAngles.z) % 360));
				// Entering a level saves it as the last played, which Job04's page choice reads.
				Assert.Equal(4, Scene.Saved().GetLastActiveLevelId());
			}
		}

		[Fact]
		public void Job08_Swipe_PiecesSlideIntoTheObjectiveAndTheSwipeIsCounted()
		{
			string[] screens = App.RunAs("--android", "en_US.UTF-8", App.NewFolder(), WinLevel1);

			// App.Find gives the row and column of the first S: the down swipe moves it five text
			// rows lower and the right swipe takes it off the board, while the bar drops from 8 to
			// 7 to 6.
			Assert.Equal((7, 7), App.Find(screens[3], 'S'));
			Assert.Equal((12, 7), App.Find(screens[4], 'S'));
			Assert.Contains("EnergyBar: bar 7/8", screens[4]);
			Assert.Equal((-1, -1), App.Find(screens[5], 'S'));
			Assert.Contains("EnergyBar: bar 6/8", screens[5]);
		}

		[Fact]
		public void Job09_Win_SavesStarsScoreUnlockAndAchievementAndShowsTheDialog()
		{
			string folder = App.NewFolder();
			// Commands 6 and 7 go home and open the achievements, so screens[7] shows what is
			// reported to Play Games.
			string[] screens = App.Run(folder, [ .. WinLevel1, "click HomeButton", "click AchievementsButton" ]);

			Assert.Contains("ShowEffect", screens[5]);
			Assert.Contains("GA event: Level info / Click Action / Level. Win level = 1 / 1", screens[5]);
			Assert.Contains("WinDialog: panel", screens[5]);
			Assert.Contains("WinStar1: sprite star\n  WinStar2: sprite star\n  WinStar3: sprite star", screens[5]);
			GameState saved = App.Saved(folder);
			// Three stars, a total of 3 from this level alone, level 2 opened and the super
			// achievement stored at 100 percent.
			Assert.Equal(3, saved.GetLevelStars(1));
			Assert.Equal(3, saved.GetTotalScore());
			Assert.Equal(2, saved.GetUnlockedLevelId());
			Assert.Equal(100, saved.GetAchievements()[Consts.ACHIEVEMENT_SUPER]);
			// One of 400 targets: the win reports 0.25 percent, while the stored whole percent is 0.
			Assert.Contains("Play Games achievement achievement_breadwinner: 0.25\n", screens[7]);
		}

		[Fact]
		public void Job10_Lose_APieceInAHoleShowsTheLoseDialogAndCountsIt()
		{
			// Level 8 is open only through the save; the second swipe of left then down loses, so
			// screens[4] shows the lose dialog.
			string folder = Seeded(s => s.UnlockLevel(8));

			string[] screens = App.Run(folder, "tap Play", "tap Level_8", "left", "down");

			Assert.DoesNotContain("LoseDialog", screens[3]);
			Assert.Contains("LoseDialog: panel", screens[4]);
			Assert.Equal((-1, -1), App.Find(screens[4], 'S'));
			Assert.Equal(1, App.Saved(folder).GetFailedTargets());
		}

		[Fact]
		public void Job11_Replay_CountsTheReplayAndStartsTheLevelAgainAsTheOldBoardSlidesOut()
		{
			using (Scene scene = new Scene(s => s.UnlockLevel(4)))
			{
				scene.Tap("Play");
				scene.Tap("Level_4");
				string start = scene.Screen;
				// Read from the shared GameState before the replay, so the check below is relative
				// to any earlier count.
				int replays = GameState.GetInstance().GetReplaysCount();
				scene.Swipe(SwipeDirection.LEFT);
				scene.Click("PauseButton");

				Scene.Control<dfControl>("ReplayButton").DoClick();
				// Eight frames after Replay the old board is mid-slide, its x between -12 and -1.
				scene.Frames(8);
				Assert.InRange(GameObject.Find("Board(Clone)").transform.position.x, -12f, -1f);
				scene.Frames(60);

				// After 60 more frames no object named Board(Clone) is found, and the screen, the
				// hidden dialog and the full energy of 9 match the start although a swipe was
				// spent before pausing.
				Assert.True(GameObject.Find("Board(Clone)") == null);
				Assert.Equal(start, scene.Screen);
				Assert.False(Scene.Shown("PauseDialog"));
				Assert.Equal(9, Scene.Control<dfProgressBar>("EnergyBar").Value);
				Assert.Contains("GA event: Level info / Click Action / Level. Replay level = 4 / 1", scene.Log);
				Assert.Equal(replays + 1, Scene.Saved().GetReplaysCount());
			}
		}

		[Fact]
		public void Job12_NextLevel_ShowsAnAdThenTheNextLevel()
		{
			using (Scene scene = new Scene(s => s.UnlockLevel(4)))
			{
				scene.Tap("Play");
				scene.Tap("Level_4");
				// Plays level 4's own optimal tips to reach the win dialog.
				foreach (SwipeDirection direction in new Level(4).optimalSolutionTips)
				{
					scene.Swipe(direction);
				}
				Assert.True(Scene.Shown("WinDialog"));
				// Readies an ad that finishes, so the Next button shows it before loading level 5.
				Advertisement.TestReadyAd(ShowResult.Finished);

				scene.Click("NextButton");

				Assert.Contains("Unity Ads: an ad is shown", scene.Log);
				Assert.Contains("GA screen: Game Screen. Level = 5", scene.Log);
				Assert.Equal("5", Scene.Control<dfLabel>("LevelLabel").Text);
				Assert.False(Scene.Shown("WinDialog"));
			}
		}

		[Fact]
		public void Job13_HomeOrLevels_LoadsTheMenuAgainAndKeepsProgress()
		{
			// Screens: 6 after Home, 7 the level page, 8 level 2, 9 its pause dialog and 10 after
			// Levels.
			string[] screens = App.Run(App.NewFolder(), [.. WinLevel1, "click HomeButton", "tap Play", "tap Level_2", "click PauseButton", "click LevelsButton"]);

			Assert.Contains("GA screen: Main Menu Screen", screens[6]);
			// Going home reloads the menu without a new analytics session.
			Assert.DoesNotContain("GA session start", screens[6]);
			Assert.Contains("Logo: sprite logo", screens[6]);
			Assert.DoesNotContain("WinDialog", screens[6]);
			// The level page still shows the win after the reload.
			Assert.Contains(Level1WonTiles, screens[7]);
			Assert.Contains("LevelLabel: label \"2\"", screens[8]);
			Assert.Contains("GA screen: Main Menu Screen", screens[10]);
			Assert.Contains("Logo: sprite logo", screens[10]);
			Assert.DoesNotContain("PauseDialog", screens[10]);
		}

		[Fact]
		public void Job14_PauseAndResume_BlocksSwipesAndPausesTheTutorial()
		{
			// Screens: 3 the level with its tutorial, 4 paused, 5 a swipe while paused, 6 resumed
			// and 7 a swipe after resuming.
			string[] screens = App.Run(App.NewFolder(), "tap Play", "tap Level_1", "click TutorialButton", "click PauseButton", "down", "click ResumeButton", "down");

			Assert.NotEqual((-1, -1), App.Find(screens[3], '@'));
			Assert.Contains("PauseDialog: panel", screens[4]);
			// The @ mark disappears while paused and comes back on resume.
			Assert.Equal((-1, -1), App.Find(screens[4], '@'));
			Assert.Contains("EnergyBar: bar 8/8", screens[5]);
			// The swipe made while paused neither moves S nor spends energy.
			Assert.Equal(App.Find(screens[3], 'S'), App.Find(screens[5], 'S'));
			Assert.DoesNotContain("PauseDialog", screens[6]);
			Assert.NotEqual((-1, -1), App.Find(screens[6], '@'));
			Assert.Contains("EnergyBar: bar 7/8", screens[7]);
		}

		[Fact]
		public void Job15_AndroidBackKey_PausesResumesReplaysGoesHomeAndQuits()
		{
			// Back on the menu quits at once. The second run's screens: 2 back from the level
			// page, 6 back in the level, 7 back again, 9 the win after down and right, 10 back on
			// the win dialog.
			string[] quit = App.RunAs("--android", "en_US.UTF-8", App.NewFolder(), "back");
			string[] screens = App.RunAs("--android", "en_US.UTF-8", App.NewFolder(),
				[ "tap Play", "back", .. WinLevel1[0..3], "back", "back", "down", "right", "back" ]);

			Assert.Contains("The game has quit.", quit[1]);
			Assert.Contains("Logo: sprite logo", screens[2]);
			Assert.DoesNotContain("quit", screens[2]);
			Assert.Contains("PauseDialog: panel", screens[6]);
			Assert.DoesNotContain("PauseDialog", screens[7]);
			Assert.Contains("WinDialog: panel", screens[9]);
			Assert.DoesNotContain("WinDialog", screens[10]);
			// Back on the win dialog replays level 1 and logs the replay.
			Assert.Contains("GA event: Level info / Click Action / Level. Replay level = 1 / 1", screens[10]);
		}

		[Fact]
		public void Job16_FirstTimeTutorials_ShowTheDialogsAndTheCursorStepByStep()
		{
			// Wins level 1, presses Next, swipes down, right, up on level 2, presses Next again,
			// closes the tips tutorial and swipes left; screens 2 to 5 are level 1, 6 to 9 level 2
			// and 10 to 12 the level after the second Next.
			string[] screens = App.Run(App.NewFolder(), [.. WinLevel1, "click NextButton", "down", "right", "up", "click NextButton", "click TipsTutorialButton", "left"]);

			Assert.Contains("TutorialDialog: panel", screens[2]);
			Assert.Equal((-1, -1), App.Find(screens[2], '@'));
			// On level 1 the @ mark appears at column 3 once the dialog closes, moves to row 12
			// after the first swipe and is gone after the win.
			Assert.Equal(3, App.Find(screens[3], '@').Item2);
			Assert.Equal(12, App.Find(screens[4], '@').Item1);
			Assert.Equal((-1, -1), App.Find(screens[5], '@'));
			Assert.DoesNotContain("TutorialDialog", screens[6]);
			// Level 2 opens with no dialog but its own @ steps, and no ? count yet.
			Assert.Equal(3, App.Find(screens[6], '@').Item2);
			Assert.Equal((-1, -1), App.Find(screens[6], '?'));
			Assert.Equal(14, App.Find(screens[7], '@').Item1);
			Assert.Contains("TipsTutorialDialog: panel", screens[10]);
			// The tips tutorial shows a count of 3; closing it leaves the energy full at 8 and the
			// first swipe spends one.
			Assert.Contains("? 3 |", screens[10]);
			Assert.Contains("EnergyBar: bar 8/8", screens[11]);
			Assert.DoesNotContain("TipsTutorialDialog", screens[11]);
			Assert.Contains("EnergyBar: bar 7/8", screens[12]);
		}

		[Fact]
		public void Job17_Tips_SpendOneToRestartWithTheArrowsOrOpenTheStore()
		{
			// Screens: 2 level 4, 3 after a left swipe, 4 after the tip is taken, 5 after a left
			// swipe, 6 after an up swipe and 7 after a second tap on Tips.
			string[] screens = App.Run(Tips4Folder(false), "tap Play", "tap Level_4", "left", "tap TipsButton", "left", "up", "tap TipsButton");
			string[] none = App.Run(Tips4Folder(true), "tap Play", "tap Level_4", "tap TipsButton");

			Assert.Contains("? 3 |", screens[2]);
			// Taking a tip spends one of three, puts S back where the level began and refills the
			// energy to 9.
			Assert.Contains("? 2 |", screens[4]);
			Assert.Equal(App.Find(screens[2], 'S'), App.Find(screens[4], 'S'));
			Assert.Contains("EnergyBar: bar 9/9", screens[4]);
			Assert.Contains("GA event: Tips / Click Action / Tips. Take at level = 4 / 1", screens[4]);
			// The row of tip arrows, with * under the one to follow: under < first, then under v
			// once the left swipe follows it.
			Assert.Contains("| < v >", screens[4]);
			Assert.Equal(App.Find(screens[4], '<').Item2, App.Find(screens[4], '*').Item2);
			Assert.Equal(App.Find(screens[5], 'v').Item2, App.Find(screens[5], '*').Item2);
			// The up swipe does not match the marked v, so * disappears, and tapping Tips again
			// neither spends a tip nor logs taking one.
			Assert.Equal((-1, -1), App.Find(screens[6], '*'));
			Assert.Contains("? 2 |", screens[7]);
			Assert.DoesNotContain("Take at level", screens[7]);

			// With no tips the count shows 0 and tapping Tips opens the store instead, spending
			// nothing.
			Assert.Contains("? 0 |", none[2]);
			Assert.Contains("StoreDialog: panel", none[3]);
			Assert.Contains("GA event: Tips / Click Action / Tips. Open store / 1", none[3]);
			Assert.Contains("? 0 |", none[3]);
		}

		[Fact]
		public void Job18_Store_APaidPackGivesItsTipsAndShowsTheReceivedDialog()
		{
			using (Scene scene = RuleTests.OpenStore())
			{
				MarketStandIn.TestPays = true;
				scene.Click("Buy25Button");

				Assert.Equal(25, StoreInventory.GetItemBalance("tips_currency"));
				Assert.False(Scene.Shown("StoreDialog"));
				Assert.Equal("You got 25 tips", Scene.Control<dfLabel>("ReceivedMessage").Text);
				Assert.Contains("?25", scene.Screen);

				scene.Click("ReceivedBackButton");
				Assert.False(Scene.Shown("ReceivedDialog"));
			}
		}

		[Fact]
		public void Job19_Achievements_SignInReportTheStoredProgressAndShowThem()
		{
			string folder = Seeded(s =>
			{
				// Stored as whole percents 100 and 25, which are reported as they are.
				s.AddAchievement(Consts.ACHIEVEMENT_SUPER, 1f);
				s.AddAchievement(Consts.ACHIEVEMENT_DILIGENT, 0.25f);
			});

			string[] screens = App.Run(folder, "click AchievementsButton", "click AchievementsButton");

			Assert.Contains("GA event: Main Menu / Click Action / Main Menu.Achievements / 1", screens[1]);
			Assert.Contains("Play Games: signed in", screens[1]);
			Assert.Contains("Play Games achievement achievement_super: 100\n", screens[1]);
			Assert.Contains("Play Games achievement achievement_diligent: 25\n", screens[1]);
			Assert.DoesNotContain("LoadingPanel", screens[1]);
			// The second click reports again without a new sign-in.
			Assert.DoesNotContain("signed in", screens[2]);
			Assert.Contains("Play Games achievement achievement_super: 100\n", screens[2]);
		}

		[Fact]
		public void Job20_Leaderboard_SignInReportTheTotalScoreAndShowIt()
		{
			string folder = Seeded(s =>
			{
				// Total score 3 + 2 = 5, which the Rating button reports.
				s.SetLevelStars(1, 3);
				s.SetLevelStars(2, 2);
			});

			string[] screens = App.Run(folder, "click RatingButton", "click RatingButton");

			Assert.Contains("GA event: Main Menu / Click Action / Main Menu.Rating / 1", screens[1]);
			Assert.Contains("Play Games: signed in", screens[1]);
			Assert.Contains("Score report result:True", screens[1]);
			Assert.Contains("Play Games leaderboard leaderboard_total_score: 5", screens[1]);
			// As with achievements, no second sign-in, but the score is reported again.
			Assert.DoesNotContain("signed in", screens[2]);
			Assert.Contains("Play Games leaderboard leaderboard_total_score: 5", screens[2]);
		}

		[Fact]
		public void Job21_Progress_IsLoadedAgainAfterARestart()
		{
			string folder = App.NewFolder();
			// The first run wins level 1; the second run in the same folder is a restart.
			App.Run(folder, WinLevel1);

			string[] screens = App.Run(folder, "tap Play", "tap Level_1");

			Assert.Contains(Level1WonTiles, screens[1]);
			Assert.Contains("LevelLabel: label \"1\"", screens[2]);
			// Level 1's tutorial does not come back after the restart.
			Assert.DoesNotContain("TutorialDialog", screens[2]);
			// The result is dropped; the call points PlayerPrefs at this folder's file before the
			// tips balance is read.
			App.Saved(folder);
			Assert.Equal(3, StoreInventory.GetItemBalance("tips_currency"));
		}

		[Fact]
		public void Job22_Russian_SwitchesLabelsAndSpritesAndScalesTheText()
		{
			// No commands, so only the start screen; the LANG value picks Russian.
			string[] screens = App.RunAs("", "ru_RU.UTF-8", App.NewFolder());

			Assert.Contains("Logo: sprite logo_ru", screens[0]);
			// The Russian hint is drawn at half scale.
			Assert.Contains("HintLabel: label \"Нажмите «Играть», чтобы начать\" (scale 0.50)", screens[0]);
		}

		[Fact]
		public void Job23_Animations_PickIdleAnimationsAndKeepTheParticlesLayer()
		{
			using (Scene scene = new Scene(s => s.UnlockLevel(4)))
			{
				// The menu cat's animation id falls from 1 to 3.
				int cat = Scene.Control<Animator>("Cat").GetInteger("animationId");
				Assert.InRange(cat, 1, 3);
				// Both particle renderers on the menu sit on the Foreground sorting layer.
				Assert.Equal(new[] { "Foreground", "Foreground" }, EngineHost.FindAll<ParticleSystemRenderer>().Select(r => r.sortingLayerName));

				scene.Tap("Play");
				scene.Tap("Level_4");
				// 150 frames at Scene.Frames' step of 1/30 are five seconds of game time.
				scene.Frames(150);

				Animator objective = EngineHost.FindAll<ObjectiveBehavior>().Single().GetComponent<Animator>();
				Assert.InRange(objective.GetInteger("idle"), 1, 2);
				Assert.True(EngineHost.FindAll<TargetBehavior>().Single().GetComponent<Animator>().GetBool("active"));
			}
		}
	}
}
