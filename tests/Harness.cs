using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using BelreZa.Example;
using GooglePlayGames;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;

namespace BelreZa.Tests
{
	/// <summary>
	/// The example run as a process in its own folder: the commands go to its input, and its screens
	/// come back, [0] the start and [i] the one printed after command i. A second run in the same
	/// folder is a restart.
	/// </summary>
	internal static class App
	{
		private static readonly string Runs = Path.Combine(AppContext.BaseDirectory, "runs");

		static App()
		{
			if (Directory.Exists(Runs))
			{
				Directory.Delete(Runs, true);
			}
		}

		public static string NewFolder()
		{
			return Directory.CreateDirectory(Path.Combine(Runs, Guid.NewGuid().ToString("N"))).FullName;
		}

		public static string[] Run(string folder, params string[] commands)
		{
			return RunAs("", "en_US.UTF-8", folder, commands);
		}

		public static string[] RunAs(string arguments, string language, string folder, params string[] commands)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "example.dll") + "\" " + arguments);
			info.WorkingDirectory = folder;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			info.StandardOutputEncoding = Encoding.UTF8;
			info.Environment["LANG"] = language;
			info.Environment.Remove("LC_ALL");
			info.Environment.Remove("LC_MESSAGES");
			using (Process process = Process.Start(info))
			{
				System.Threading.Tasks.Task<string> errors = process.StandardError.ReadToEndAsync();
				process.StandardInput.Write(string.Join("\n", commands) + "\n");
				process.StandardInput.Close();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				Xunit.Assert.Equal("", errors.Result);
				return ("\n" + output).Split("\n> ");
			}
		}

		/// <summary>
		/// The progress saved in the folder, as a fresh GameState reads it; SaveState writes it back.
		/// </summary>
		public static GameState Saved(string folder)
		{
			PlayerPrefs.FilePath = Path.Combine(folder, "playerprefs.txt");
			return new GameState();
		}

		/// <summary>
		/// The camera's text view of a screen, without the log and the controls.
		/// </summary>
		public static string View(string screen)
		{
			return string.Join("\n", screen.Split('\n').Where(r => r.StartsWith("|")));
		}

		/// <summary>
		/// The text row (0 at the top) and column of the first c on a screen, or (-1, -1).
		/// </summary>
		public static (int, int) Find(string screen, char c)
		{
			string[] rows = View(screen).Split('\n');
			int row = Array.FindIndex(rows, r => r.IndexOf(c) > 0);
			return row < 0 ? (-1, -1) : (row, rows[row].IndexOf(c));
		}
	}

	/// <summary>
	/// Scene 0 built in this process on a fresh prefs file, with the log captured. The progress is
	/// the process-wide GameState's; the stand-ins' test switches are put back on Dispose.
	/// </summary>
	internal sealed class Scene : IDisposable
	{
		private readonly TextWriter console = Console.Out;
		private readonly TextWriter consoleErrors = Console.Error;
		private readonly StringWriter log = new StringWriter();
		private readonly StringWriter errors = new StringWriter();

		public Scene(Action<GameState> before = null)
		{
			EngineHost.Reset();
			PlayGamesPlatform.ResetForTests();
			PlayerPrefs.FilePath = Path.Combine(App.NewFolder(), "playerprefs.txt");
			UnityEngine.Screen.width = 720;
			UnityEngine.Screen.height = 1280;
			before?.Invoke(GameState.GetInstance());
			Console.SetOut(log);
			Console.SetError(errors);
			try
			{
				EngineHost.RegisterSceneBuilder(Scene0.Build);
				EngineHost.LoadFirstScene();
				Frames(60);
			}
			catch
			{
				Dispose();
				throw;
			}
		}

		public string Log
		{
			get { return log.ToString(); }
		}

		public string Screen
		{
			get { return Camera.main.RenderText(0.25f, 0.5f); }
		}

		/// <summary>
		/// The progress in the prefs file, read again from the disk.
		/// </summary>
		public static GameState Saved()
		{
			PlayerPrefs.FilePath = PlayerPrefs.FilePath;
			return new GameState();
		}

		public void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				EngineHost.RunFrame(1f / 30);
				if (errors.GetStringBuilder().Length > 0)
				{
					throw new Exception(errors.ToString());
				}
			}
		}

		public void Tap(string name)
		{
			EngineHost.MouseDown(Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position));
			Frames(60);
		}

		public void Click(string name)
		{
			Control<dfControl>(name).DoClick();
			Frames(60);
		}

		public void Swipe(SwipeDirection direction)
		{
			KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
			EngineHost.PressKey(keys[(int)direction]);
			Frames(60);
		}

		public void Touch(TouchPhase phase, Vector2 position)
		{
			Touch touch = new Touch();
			touch.phase = phase;
			touch.position = position;
			EngineHost.SetTouches(touch);
			Frames(1);
		}

		public static T Control<T>(string name) where T : Component
		{
			return EngineHost.FindAll<T>().First(c => c.name == name && c.gameObject.activeInHierarchy);
		}

		public static bool Shown(string name)
		{
			return EngineHost.FindAll<dfControl>().Any(c => c.name == name && c.gameObject.activeInHierarchy && c.Opacity > 0);
		}

		public void Dispose()
		{
			foreach (Transform root in EngineHost.FindAll<Transform>().Where(t => t.parent == null))
			{
				UnityEngine.Object.Destroy(root.gameObject);
			}
			EngineHost.RunFrame(0);
			Console.SetOut(console);
			Console.SetError(consoleErrors);
			MarketStandIn.TestPays = false;
			if (Advertisement.isReady())
			{
				Advertisement.Show();
			}
			PlayGamesPlatform.ResetForTests();
			EngineHost.Reset();
		}
	}
}
