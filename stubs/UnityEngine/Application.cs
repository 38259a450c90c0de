// Stand-in for Unity's engine (UnityEngine): Application, Resources, PlayerPrefs, Debug. Not Unity's code; our own small stand-in written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXWebPlayer,
        WindowsWebPlayer,
        WindowsEditor,
        Android
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static RuntimePlatform platform { get { return EngineHost.platform; } }

        // From the process's UI culture.
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English; }
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        // At the end of the frame scene 0 is built again (there is only scene 0).
        public static void LoadLevel(int index)
        {
            EngineHost.loadPending = true;
        }
    }

    public static class Resources
    {
        // A TextAsset read from Resources/<path>.txt beside the program, null when missing.
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    // Kept in a text file, one "key<TAB>value" a line.
    public static class PlayerPrefs
    {
        static string filePath;
        static Dictionary<string, string> values;

        static PlayerPrefs()
        {
            FilePath = "playerprefs.txt";
        }

        // Setting it (re)loads the prefs from that file (empty when missing).
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = new Dictionary<string, string>();
                if (!File.Exists(value)) return;
                foreach (string line in File.ReadAllLines(value))
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out string v) ? v : "";
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values) sb.Append(pair.Key).Append('\t').Append(pair.Value).Append('\n');
            File.WriteAllText(filePath, sb.ToString());
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }
}
