/*
 * Each value is compared with an object's tag as an exact string, so it must equal a tag defined
 * in the Unity project, case included. Renaming only one side breaks the match.
 */
namespace BelreZa
{
	/// <summary>
	/// The tags that the controllers look their objects up by.
	/// </summary>
	public static class Tags
	{
		/// <summary>
		/// Code that uses these const values gets a copy of them when it is compiled, so a changed
		/// value needs that code rebuilt too.
		/// </summary>
		public const string BOARD_TAG = "Board";
		public const string SWIPE_RECOGNIZER_TAG = "SwipeRecognizer";
		public const string MAIN_MENU_CONTROLLER_TAG = "MainMenuController";
		public const string ADS_CONTROLLER_TAG = "AdsController";
		public const string GOOGLE_ANALYTICS_TAG = "GoogleAnalytics";
		public const string SWIPE_TUTORIAL_CONTROLLER_TAG = "SwipeTutorialController";
		public const string STORE_CONTROLLER_TAG = "StoreController";
		public const string TIPS_CONTROLLER_TAG = "TipsController";
		public const string GAME_CONTROLLER_TAG = "GameController";
		public const string SELECT_LEVEL_CONTROLLER_TAG = "SelectLevelController";
		public const string SCENE_SCROLLER_CONTROLLER_TAG = "SceneScrollerController";
		public const string UI_PLAY_BUTTON_TAG = "UIPlayButton";
		public const string UI_TIPS_BUTTON_TAG = "UITipsButton";
		public const string EFFECT_WIN_TAG = "EffectWin";
	}
}
