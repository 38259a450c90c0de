/*
 * Sends screen views and click events for the game to an analytics component on the same object.
 * Awake keeps the object alive across scene loads, Start fetches the component and opens a
 * session, and OnDestroy closes it. Every log call therefore needs Start to have run first,
 * because the component field is only set there. Screen names and event labels come from the
 * constants below, with a level or item id appended where the method takes one. Every event uses
 * the click action and a value of 1.
 */
using UnityEngine;

namespace BelreZa.Controllers
{
    public class AnalyticsController : MonoBehaviour
    {

        public static readonly string MAIN_MENU_SCREEN = "Main Menu Screen";

        public static readonly string SELECT_LEVEL_SCREEN = "Select Level Screen";

        /// <summary>
        /// Prefix only; LogGameScreen appends the id, so level 7 is logged as "Game Screen. Level =
        /// 7".
        /// </summary>
        public static readonly string GAME_SCREEN = "Game Screen. Level = ";

        public static readonly string MAIN_MENU_EVENT_CATEGORY = "Main Menu";

        public static readonly string TIPS_EVENT_CATEGORY = "Tips";

        public static readonly string LEVEL_INFO_EVENT_CATEGORY = "Level info";

        public static readonly string CLICK_EVENT_ACTION = "Click Action";

        public static readonly string RATING_EVENT_LABEL = "Main Menu.Rating";

        public static readonly string ACHIEVEMENTS_EVENT_LABEL = "Main Menu.Achievements";

        /// <summary>
        /// This label and the others ending in "= " get an id appended by their log method.
        /// </summary>
        public static readonly string TAKE_TIP_EVENT_LABEL = "Tips. Take at level = ";

        public static readonly string OPEN_STORE_EVENT_LABEL = "Tips. Open store";

        public static readonly string STORE_TIPS_PACK_EVENT_LABEL = "Tips. Buy pack = ";

        public static readonly string LEVEL_REPLAY_EVENT_LABEL = "Level. Replay level = ";

        public static readonly string LEVEL_WIN_EVENT_LABEL = "Level. Win level = ";

        private GoogleAnalyticsV3 googleAnalytics;

        void Awake()
        {
            // Keeps the analytics session open while Application.LoadLevel replaces the scene.
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            // The component must be on this same object; GetComponent returns null otherwise, and
            // every later log call would then fail.
            googleAnalytics = GetComponent<GoogleAnalyticsV3>();
            googleAnalytics.StartSession();
        }

        public void LogMainMenuScreen()
        {
            googleAnalytics.LogScreen(MAIN_MENU_SCREEN);
        }

        public void LogSelectLevelScreen()
        {
            googleAnalytics.LogScreen(SELECT_LEVEL_SCREEN);
        }

        public void LogGameScreen(int levelId)
        {
            googleAnalytics.LogScreen(GAME_SCREEN + levelId);
        }

        public void LogRatingClick()
        {
            // The value 1 counts one click per call.
            googleAnalytics.LogEvent(MAIN_MENU_EVENT_CATEGORY, CLICK_EVENT_ACTION, RATING_EVENT_LABEL, 1);
        }

        public void LogAchievementsClick()
        {
            googleAnalytics.LogEvent(MAIN_MENU_EVENT_CATEGORY, CLICK_EVENT_ACTION, ACHIEVEMENTS_EVENT_LABEL, 1);
        }

        public void LogTips(int levelId)
        {
            googleAnalytics.LogEvent(TIPS_EVENT_CATEGORY, CLICK_EVENT_ACTION, TAKE_TIP_EVENT_LABEL + levelId, 1);
        }

        public void LogClickStore()
        {
            googleAnalytics.LogEvent(TIPS_EVENT_CATEGORY, CLICK_EVENT_ACTION, OPEN_STORE_EVENT_LABEL, 1);
        }

        public void LogClickStorePack(string itemId)
        {
            googleAnalytics.LogEvent(TIPS_EVENT_CATEGORY, CLICK_EVENT_ACTION, STORE_TIPS_PACK_EVENT_LABEL + itemId, 1);
        }

        public void LogReplay(int levelId)
        {
            googleAnalytics.LogEvent(LEVEL_INFO_EVENT_CATEGORY, CLICK_EVENT_ACTION, LEVEL_REPLAY_EVENT_LABEL + levelId, 1);
        }

        public void LogWin(int levelId)
        {
            googleAnalytics.LogEvent(LEVEL_INFO_EVENT_CATEGORY, CLICK_EVENT_ACTION, LEVEL_WIN_EVENT_LABEL + levelId, 1);
        }

        void OnDestroy()
        {
            // Runs only when this object is destroyed, which scene loads do not cause because of
            // Awake.
            googleAnalytics.StopSession();
        }
    }

}
