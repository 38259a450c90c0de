/*
 * Drives the game through two harnesses to check rules and error paths: Scene, an in-process scene
 * that taps, clicks, touches and steps frames, and App.Run, which replays a script of taps and
 * swipes against a save folder and returns the screens it produced. OpenStore gives the store
 * tests one shared start: level 4 unlocked, the tips balance drained to zero, and the store opened
 * from the tips button. Tests read UI state through Scene.Shown, Scene.Control and the screen and
 * log text, and read saved progress back with App.Saved.
 */
using System.Linq;
using BelreZa.UI.Header;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace BelreZa.Tests
{
	/// <summary>
	/// The rules, branches and error paths under the jobs that their own tests leave open.
	/// </summary>
	public class RuleTests
	{
		/// <summary>
		/// Scene 0 on level 4 with no tips left, the store opened by the tips button.
		/// </summary>
		internal static Scene OpenStore()
		{
			Scene scene = new Scene(s => s.UnlockLevel(4));
			// Takes the whole current balance, so the store tests start from exactly zero tips
			// whatever earlier tests left behind.
			StoreInventory.TakeItem("tips_currency", StoreInventory.GetItemBalance("tips_currency"));
			scene.Tap("Play");
			scene.Tap("Level_4");
			scene.Tap("TipsButton");
			Assert.True(Scene.Shown("StoreDialog"));
			return scene;
		}

		[Theory]
		[InlineData(3, 8, "Star2 Star3")]
		public void Stars_AreEarnedBySwipesLeft(int swipes, int maxSwipes, string stars)
		{
			using (new Scene())
			{
				HeaderPanelController header = EngineHost.FindAll<HeaderPanelController>().Single();

				// Example: 3 of 8 swipes used leaves 5, which must light Star2 and Star3 only,
				// give a count of 2 and set the bar to 8 - 3 = 5.
				header.SetSwipesCount(swipes, maxSwipes);

				Assert.Equal(stars.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Length, header.GetStarsCount());
				Assert.Equal(stars, string.Join(" ", EngineHost.FindAll<dfSprite>().Where(s => s.name.StartsWith("Star") && s.gameObject.activeSelf).Select(s => s.name)));
				Assert.Equal(maxSwipes - swipes, Scene.Control<dfProgressBar>("EnergyBar").Value);
			}
		}

		[Fact]
		public void Drag_FromATile_SnapsToTheNearestPageAndTheDotFollows()
		{
			using (Scene scene = new Scene())
			{
				scene.Tap("Play");
				Vector2 finger = Camera.main.WorldToScreenPoint(GameObject.Find("Level_1").transform.position);
				scene.Touch(TouchPhase.Began, finger);
				// Ten moves of 40 pixels drag the finger 400 pixels left from the Level_1 tile.
				for (int i = 0; i < 10; i++)
				{
					finger.x -= 40;
					scene.Touch(TouchPhase.Moved, finger);
				}
				scene.Touch(TouchPhase.Ended, finger);
				// Sixty frames give the release time to finish snapping before the page offset is
				// read.
				scene.Frames(60);

				// The last argument is a precision of 3 decimal places, not a tolerance.
				Assert.Equal(-6.125f, Scene.Control<Transform>("SelectLevelController").localPosition.x, 3);
				Assert.Contains("- o - - - - - - -", scene.Screen);
				// The drag began on a tile, yet must not open that level.
				Assert.DoesNotContain("Game Screen", scene.Log);
			}
		}

		[Fact]
		public void SwipeLimit_SixOverTheTipsAreAllowedAndTheNextLosesWithoutMoving()
		{
			string[] start = { "tap Play", "tap Level_1", "click TutorialButton" };
			string[] screens = App.Run(App.NewFolder(), [.. start, .. Enumerable.Repeat("left", 8), "down"]);

			// The eight lefts are steps 4 to 11, so screen 11 shows the bar emptied but no loss
			// yet; the ninth swipe, at screen 12, loses.
			Assert.Contains("EnergyBar: bar 0/8", screens[11]);
			Assert.DoesNotContain("LoseDialog", screens[11]);
			Assert.Contains("LoseDialog: panel", screens[12]);
			// The piece's cell is the same as before the first swipe, so the losing swipe does not
			// move it.
			Assert.Equal(App.Find(screens[3], 'S'), App.Find(screens[12], 'S'));
		}

		[Fact]
		public void Win_WithOneSwipeLeft_GivesNoStarsAndTheUnfortunateAchievement()
		{
			string folder = App.NewFolder();
			// Seven swipes leave 8 - 7 = 1 on the bar, which the test expects to earn no stars.
			string[] screens = App.Run(folder, [ "tap Play", "tap Level_1", "click TutorialButton", .. Enumerable.Repeat("left", 5), "down", "right" ]);

			Assert.Contains("EnergyBar: bar 1/8", screens[10]);
			Assert.Contains("WinDialog: panel", screens[10]);
			Assert.DoesNotContain("WinStar", screens[10]);
			GameState saved = App.Saved(folder);
			Assert.Equal(0, saved.GetLevelStars(1));
			Assert.Equal(2, saved.GetUnlockedLevelId());
			Assert.Equal(100, saved.GetAchievements()[Consts.ACHIEVEMENT_UNFORTUNATE]);
		}

		[Fact]
		public void WinningLevel99_UnlocksTheLastLevelAndGivesTheSpecialistAchievement()
		{
			string folder = App.NewFolder();
			// Seeds the save in the folder before App.Run, so the game starts with level 99
			// unlocked and active.
			GameState seed = App.Saved(folder);
			seed.UnlockLevel(99);
			seed.SetLastActiveLevelId(99);
			seed.SaveState();
			// Lowercased direction names turn the level's own tips into script steps.
			string[] swipes = new Level(99).optimalSolutionTips.Select(d => d.ToString().ToLower()).ToArray();

			string[] screens = App.Run(folder, [ "tap Play", "tap Level_99", .. swipes ]);

			// Index ^1 is the screen after the final swipe.
			Assert.Contains("WinDialog: panel", screens[^1]);
			GameState saved = App.Saved(folder);
			Assert.Equal(100, saved.GetUnlockedLevelId());
			Assert.Equal(100, saved.GetAchievements()[Consts.ACHIEVEMENT_SPECIALIST]);
		}

		[Fact]
		public void Pause_IsRefusedWhileADialogIsUp()
		{
			string[] screens = App.Run(App.NewFolder(), "tap Play", "tap Level_1", "click PauseButton", "down");

			Assert.Contains("TutorialDialog: panel", screens[3]);
			Assert.DoesNotContain("PauseDialog", screens[3]);
			Assert.Contains("EnergyBar: bar 8/8", screens[4]);
		}

		[Fact]
		public void LockedTile_OnlyClicks()
		{
			string[] screens = App.Run(App.NewFolder(), "tap Play", "tap Level_2");

			// The view after tapping locked Level_2 must equal the one before it.
			Assert.Equal(App.View(screens[1]), App.View(screens[2]));
			Assert.DoesNotContain("GA screen", screens[2]);
			Assert.Contains("SelectLevelLabel", screens[2]);
			Assert.DoesNotContain("Header", screens[2]);
		}

		[Fact]
		public void SignInRefused_ShowsTheLoadingPanelThenHidesItAndNothingElse()
		{
			using (Scene scene = new Scene())
			{
				// Probe's Awake runs once the panel is first active, so Woken counts how often the
				// panel was woken.
				GameObject.Find("UI Root").transform.Find("LoadingPanel").gameObject.AddComponent<Probe>();
				// Woken is static and shared by every Probe, so it is reset here.
				Probe.Woken = 0;
				PlayGamesPlatform.TestSignInFails = true;

				scene.Click("AchievementsButton");

				Assert.Equal(1, Probe.Woken);
				Assert.False(Scene.Shown("LoadingPanel"));
				Assert.Contains("Play Games: sign-in failed", scene.Log);
				Assert.DoesNotContain("Play Games achievement", scene.Log);
				// After the failed sign-in, tapping Play must still reach the level-select screen.
				scene.Tap("Play");
				Assert.Contains("GA screen: Select Level Screen", scene.Log);
			}
		}

		[Fact]
		public void UnpaidPurchase_GivesNoTipsAndNoReceivedDialog()
		{
			using (Scene scene = OpenStore())
			{
				scene.Click("Buy10Button");

				Assert.Contains("Soomla: purchase of tips_10", scene.Log);
				// The purchase is logged, but the balance must stay at zero.
				Assert.Equal(0, StoreInventory.GetItemBalance("tips_currency"));
				Assert.False(Scene.Shown("ReceivedDialog"));
				Assert.True(Scene.Shown("StoreDialog"));

				scene.Click("StoreBackButton");
				Assert.False(Scene.Shown("StoreDialog"));
			}
		}

		[Fact]
		public void ReceivedTips_VideoThenOfferPoints_EachAmountReplacesTheLast()
		{
			using (Scene scene = OpenStore())
			{
				// No ad is ready on this first click, so it must fall back to the offer wall and
				// keep the store open.
				scene.Click("VideoButton");
				Assert.Contains("Tapjoy: the offer wall would open", scene.Log);
				Assert.True(Scene.Shown("StoreDialog"));

				Advertisement.TestReadyAd(ShowResult.Finished);
				scene.Click("VideoButton");
				Assert.Equal(1, StoreInventory.GetItemBalance("tips_currency"));
				Assert.False(Scene.Shown("StoreDialog"));
				Assert.Equal("You got 1 tips", Scene.Control<dfLabel>("ReceivedMessage").Text);
				scene.Click("ReceivedBackButton");

				TapjoyPlugin.AwardTapPoints(12);
				// The pause and resume, then one frame, are what let the awarded points be picked
				// up.
				EngineHost.SendApplicationPause(true);
				EngineHost.SendApplicationPause(false);
				scene.Frames(1);
				// 1 from the video plus 12 points gives 13, while the message shows only the
				// newest amount, 12.
				Assert.Equal(13, StoreInventory.GetItemBalance("tips_currency"));
				Assert.True(Scene.Shown("ReceivedDialog"));
				Assert.Equal("You got 12 tips", Scene.Control<dfLabel>("ReceivedMessage").Text);
				Assert.Contains("?13", scene.Screen);
			}
		}

		[Fact]
		public void SkippedVideo_GivesNoTip()
		{
			using (Scene scene = OpenStore())
			{
				Advertisement.TestReadyAd(ShowResult.Skipped);
				scene.Click("VideoButton");

				Assert.Equal(0, StoreInventory.GetItemBalance("tips_currency"));
				Assert.True(Scene.Shown("StoreDialog"));
				Assert.False(Scene.Shown("ReceivedDialog"));
			}
		}

		public class Probe : MonoBehaviour
		{
			/// <summary>
			/// Static, so the count is shared by every instance and outlives one test.
			/// </summary>
			public static int Woken;

			private void Awake()
			{
				Woken++;
			}
		}
	}
}
