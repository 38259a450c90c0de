// The console that plays Unity's part: it builds scene 0 and runs frames, taking a player's input from
// standard input, one command a line, and prints what the screen shows after each.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace BelreZa.Example
{
    public static class Program
    {
        private const int FRAMES_PER_SECOND = 30;

        private const int FRAMES_PER_COMMAND = 2 * FRAMES_PER_SECOND;

        /// <summary>
        /// A finger swipe moves this far in pixels, in two steps.
        /// </summary>
        private const float SWIPE_PIXELS = 250;

        private static bool android;

        public static void Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            android = args.Length > 0 && args[0] == "--android";

            // Set before GameState is first used, since it loads the progress once.
            PlayerPrefs.FilePath = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
            Screen.width = 720;
            Screen.height = 1280;
            if (android)
            {
                EngineHost.SetPlatform(RuntimePlatform.Android);
            }
            EngineHost.RegisterSceneBuilder(Scene0.Build);
            EngineHost.LoadFirstScene();
            Frames(FRAMES_PER_COMMAND);
            ShowScreen();

            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                if (RunCommand(line))
                {
                    ShowScreen();
                }
            }
            if (EngineHost.QuitRequested)
            {
                Console.WriteLine("The game has quit.");
            }
        }

        /// <summary>
        /// Gives the input of one command and runs its two seconds; false for a command that is not known.
        /// </summary>
        private static bool RunCommand(string line)
        {
            string[] words = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "up":
                    Swipe(KeyCode.UpArrow, new Vector2(0, 1));
                    return true;
                case "down":
                    Swipe(KeyCode.DownArrow, new Vector2(0, -1));
                    return true;
                case "left":
                    Swipe(KeyCode.LeftArrow, new Vector2(-1, 0));
                    return true;
                case "right":
                    Swipe(KeyCode.RightArrow, new Vector2(1, 0));
                    return true;
                case "tap":
                    return Tap(argument);
                case "click":
                    return Click(argument);
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    Frames(FRAMES_PER_COMMAND);
                    return true;
                case "background":
                    EngineHost.SendApplicationPause(true);
                    EngineHost.SendApplicationPause(false);
                    Frames(FRAMES_PER_COMMAND);
                    return true;
                case "wait":
                    float seconds;
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    {
                        Console.WriteLine("wait needs a number of seconds, e.g. wait 1.5");
                        return false;
                    }
                    Frames(FRAMES_PER_COMMAND + (int)Math.Round(seconds * FRAMES_PER_SECOND));
                    return true;
                default:
                    Console.WriteLine("Unknown command. Commands: up, down, left, right, tap NAME, click NAME, back, background, wait SECONDS.");
                    return false;
            }
        }

        /// <summary>
        /// An arrow key in the editor; on a phone a quick finger swipe from the screen's centre. The two
        /// seconds are counted from the frame that takes the key or the finger's lift.
        /// </summary>
        private static void Swipe(KeyCode key, Vector2 direction)
        {
            if (!android)
            {
                EngineHost.PressKey(key);
                Frames(FRAMES_PER_COMMAND);
                return;
            }
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Touch(TouchPhase.Began, centre);
            Touch(TouchPhase.Moved, centre + direction * (SWIPE_PIXELS / 2));
            Touch(TouchPhase.Ended, centre + direction * SWIPE_PIXELS);
            Frames(FRAMES_PER_COMMAND - 1);
        }

        /// <summary>
        /// A mouse click in the editor, a finger's touch on a phone, on the middle of the named object.
        /// </summary>
        private static bool Tap(string name)
        {
            GameObject target = GameObject.Find(name);
            if (target == null)
            {
                Console.WriteLine("Nothing named \"" + name + "\" is active.");
                return false;
            }
            Vector3 point = Camera.main.WorldToScreenPoint(target.transform.position);
            if (point.x < 0 || point.x > Screen.width || point.y < 0 || point.y > Screen.height)
            {
                Console.WriteLine("\"" + name + "\" is off the screen.");
                return false;
            }
            if (!android)
            {
                EngineHost.MouseDown(point);
                Frames(FRAMES_PER_COMMAND);
                return true;
            }
            Touch(TouchPhase.Began, point);
            Touch(TouchPhase.Ended, point);
            Frames(FRAMES_PER_COMMAND - 1);
            return true;
        }

        /// <summary>
        /// The df GUI's click on the first active control of that name that can be seen: a player does not
        /// click a faded-out control.
        /// </summary>
        private static bool Click(string name)
        {
            foreach (dfControl control in EngineHost.FindAll<dfControl>())
            {
                if (control.name == name && control.gameObject.activeInHierarchy && IsSeen(control))
                {
                    control.DoClick();
                    Frames(FRAMES_PER_COMMAND);
                    return true;
                }
            }
            Console.WriteLine("No control named \"" + name + "\" is on the screen.");
            return false;
        }

        /// <summary>
        /// One finger at a screen point, for one frame.
        /// </summary>
        private static void Touch(TouchPhase phase, Vector2 position)
        {
            Touch touch = new Touch();
            touch.phase = phase;
            touch.position = position;
            EngineHost.SetTouches(touch);
            Frames(1);
        }

        /// <summary>
        /// Runs frames of 1/30 s until the count is done or the game quits. An exception in a frame is
        /// logged, as Unity logs it, and the frames go on.
        /// </summary>
        private static void Frames(int count)
        {
            for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
            {
                try
                {
                    EngineHost.RunFrame(1f / FRAMES_PER_SECOND);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: " + e);
                }
            }
        }

        /// <summary>
        /// The camera's view as text in a frame, then each df control that can be seen: active, and
        /// neither it nor a df control above it fully transparent.
        /// </summary>
        private static void ShowScreen()
        {
            if (EngineHost.QuitRequested)
            {
                return;
            }
            string[] rows = Camera.main.RenderText(0.25f, 0.5f).Split('\n');
            int width = 0;
            foreach (string row in rows)
            {
                width = Math.Max(width, row.Length);
            }
            width = Math.Max(width, (int)(Camera.main.orthographicSize * 2 * Camera.main.aspect / 0.25f));
            Console.WriteLine("+" + new string('-', width) + "+");
            foreach (string row in rows)
            {
                Console.WriteLine("|" + row.PadRight(width) + "|");
            }
            Console.WriteLine("+" + new string('-', width) + "+");

            foreach (dfControl control in EngineHost.FindAll<dfControl>())
            {
                if (control.gameObject.activeInHierarchy && IsSeen(control))
                {
                    Console.WriteLine("  " + control.name + ": " + Describe(control));
                }
            }
        }

        private static bool IsSeen(dfControl control)
        {
            for (Transform transform = control.transform; transform != null; transform = transform.parent)
            {
                dfControl parentControl = transform.GetComponent<dfControl>();
                if (parentControl != null && parentControl.Opacity <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static string Describe(dfControl control)
        {
            if (control is dfLabel)
            {
                dfLabel label = (dfLabel)control;
                string scale = label.TextScale == 1 ? "" : " (scale " + label.TextScale.ToString("0.00", CultureInfo.InvariantCulture) + ")";
                return "label \"" + label.Text + "\"" + scale;
            }
            if (control is dfButton)
            {
                dfButton button = (dfButton)control;
                return "button " + button.BackgroundSprite + (button.Text.Length > 0 ? " \"" + button.Text + "\"" : "");
            }
            if (control is dfSprite)
            {
                return "sprite " + ((dfSprite)control).SpriteName;
            }
            if (control is dfProgressBar)
            {
                dfProgressBar bar = (dfProgressBar)control;
                return "bar " + bar.Value + "/" + bar.MaxValue;
            }
            return "panel";
        }
    }
}
