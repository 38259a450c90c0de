namespace BelreZa
{
	/// <summary>
	/// Achievement and leaderboard ids, and the number of levels. The ids hold no ':', '$' or ';',
	/// the separators of GameState's save format.
	/// </summary>
	public static class Consts
	{
		public const string ACHIEVEMENT_SUPER = "achievement_super";
		public const string ACHIEVEMENT_UNFORTUNATE = "achievement_unfortunate";
		public const string ACHIEVEMENT_SPECIALIST = "achievement_specialist";
		public const string ACHIEVEMENT_DILIGENT = "achievement_diligent";
		public const string ACHIEVEMENT_EXPERT = "achievement_expert";
		public const string ACHIEVEMENT_BREADWINNER = "achievement_breadwinner";
		public const string ACHIEVEMENT_EMBEZZLER = "achievement_embezzler";

		public const string LEADERBOARD_ID = "leaderboard_total_score";

		public const int MAX_LEVEL_ID = 100;
	}
}
