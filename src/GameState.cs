/*
 * Keeps the player's progress and settings as string pairs in one dictionary, shared through a
 * single static instance. The constructor loads the saved text from PlayerPrefs, and each setter
 * replaces its own key in memory. Nothing is written back until SaveState runs. Getters parse the
 * stored text and fall back to a default when the key is absent. Counters that feed achievements
 * also store their progress locally and report it to Unity's Social API.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace BelreZa{
	public class GameState{
		
		private static readonly string SETTINGS_MUSIC = "kSettingsMusic";
		private static readonly string SETTINGS_SOUNDS = "kSettingsSounds";
		private static readonly string UNLOCKED_LEVEL_ID = "kUnlockedLevelId";
		private static readonly string LAST_ACTIVE_LEVEL_ID = "kLastActiveLevelId";
		/// <summary>
		/// Per-level keys append the level id to this prefix, and UpdateScores finds star entries
		/// by it.
		/// </summary>
		private static readonly string LEVEL_STARS_PREFIX = "kLevelStars";
		private static readonly string LEVEL_SCORE_PREFIX = "kLevelScore";
		private static readonly string TOTAL_SCORE = "kTotalScore";
		private static readonly string REPLAYS_COUNT = "kReplaysCount";
		private static readonly string TUTORIAL_SHOWED = "kTutorialShowed";
		private static readonly string TIPS_TUTORIAL_SHOWED = "kTipsTutorialShowed";
		private static readonly string ACHIEVEMENTS = "kAchievements";
		private static readonly string SUCCESSED_TARGETS = "kSuccessedTargets";
		private static readonly string FAILED_TARGETS = "kFailedTargets";
		private static readonly string INITIAL_TIPS_RECEIVED = "kInitialTipsReceived";
		private static readonly string GAME_OPENING_COUNT = "oc";
			
		/// <summary>
		/// Every value is stored as text: numbers through ToString, booleans through bool.ToString,
		/// and achievements as one joined string.
		/// </summary>
		private Dictionary<String,String> gameState = new Dictionary<String, String>();
		public int currentLevelId;
		
		/// <summary>
		/// Created when the class is first used. A GameState built with new loads its own separate
		/// copy.
		/// </summary>
		private static readonly GameState instance = new GameState();
	
		public static GameState GetInstance(){
			return instance;
		}	
		
	    public GameState()
	    {
			LoadState();
		}
		
		/// <summary>
		/// Parses the value written by AddAchievement, where entries are separated by '$' and each
		/// name by ':' from its percentage. Example: "a:50$b:100" gives a=50 and b=100. With
		/// nothing stored it returns an empty map.
		/// </summary>
		public Dictionary<string,int> GetAchievements(){
			Dictionary<string,int> achievements = new Dictionary<string, int>();
			
			if(gameState.ContainsKey(ACHIEVEMENTS)){
				string[] achievementsPair = gameState[ACHIEVEMENTS].Split('$');
				foreach (string pair in achievementsPair)
				{
					string[] pV = pair.Split(':');
					achievements[pV[0]] = Int32.Parse(pV[1]);
				}
			}
			
			return achievements;
		}
		
		/// <summary>
		/// Progress runs from 0 to 1. The whole achievements string is rebuilt from the parsed map
		/// with this entry set, stored as a truncated whole percentage, so 0.257 becomes 25. Names
		/// must not contain '$' or ':' for the value to parse back.
		/// </summary>
		public void AddAchievement(string newAchievement, float progress){
			
			// The platform takes a percentage. Its report result is ignored; local progress is
			// stored regardless.
			Social.ReportProgress (newAchievement, progress * 100, delegate(bool success) {});
			
			Dictionary<string,int> achievements = GetAchievements();
			
			// Dictionary.Add throws on an existing key, so each setter removes its key first.
			gameState.Remove(ACHIEVEMENTS);
			
			achievements[newAchievement] = (int) (progress * 100);
			
			StringBuilder sb = new StringBuilder();
			
			foreach (string key in achievements.Keys)
			{
				if(sb.Length > 0){
					sb.Append("$");
				}
				
				sb.Append(key).Append(":").Append(achievements[key].ToString());				
			}
			
			gameState.Add(ACHIEVEMENTS,sb.ToString());			
		}
		
		/// <summary>
		/// Only raises the unlocked level and returns whether it changed. Example: with level 4
		/// unlocked, UnlockLevel(3) returns false.
		/// </summary>
		public bool UnlockLevel(int levelId){
			if(GetUnlockedLevelId() < levelId){
				gameState.Remove(UNLOCKED_LEVEL_ID);
				
				gameState.Add(UNLOCKED_LEVEL_ID,levelId.ToString());
				
				return true;
			}
			return false;
		}
		
		public int GetUnlockedLevelId(){
			if(gameState.ContainsKey(UNLOCKED_LEVEL_ID)){
				return Int32.Parse(gameState[UNLOCKED_LEVEL_ID]);
			}else{
				// With nothing saved, level 1 counts as unlocked.
				return 1;
			}
		}
		
		public void SetMusicState(bool isOn){
			gameState.Remove(SETTINGS_MUSIC);
			
			gameState.Add(SETTINGS_MUSIC,isOn.ToString());
		}
		
		/// <summary>
		/// Music and sounds default to on; the tutorial and tips flags default to false.
		/// </summary>
		public bool IsMusicOn(){
			if(gameState.ContainsKey(SETTINGS_MUSIC)){
				return Boolean.Parse(gameState[SETTINGS_MUSIC]);
			}else{
				return true;
			}
		}
		
		public void SetSoundsState(bool isOn){
			gameState.Remove(SETTINGS_SOUNDS);
			
			gameState.Add(SETTINGS_SOUNDS,isOn.ToString());
		}
		
		public bool IsSoundsOn(){
			if(gameState.ContainsKey(SETTINGS_SOUNDS)){
				return Boolean.Parse(gameState[SETTINGS_SOUNDS]);
			}else{
				return true;
			}
		}
		
		public void SetTutorialShowed(bool isShowed){
			gameState.Remove(TUTORIAL_SHOWED);
			
			gameState.Add(TUTORIAL_SHOWED,isShowed.ToString());
		}
		
		public bool IsTutorialShowed(){
			if(gameState.ContainsKey(TUTORIAL_SHOWED)){
				return Boolean.Parse(gameState[TUTORIAL_SHOWED]);
			}else{
				return false;
			}
		}
		
		public void SetTipsTutorialShowed(bool isShowed){
			gameState.Remove(TIPS_TUTORIAL_SHOWED);
			
			gameState.Add(TIPS_TUTORIAL_SHOWED,isShowed.ToString());
		}
		
		public bool IsTipsTutorialShowed(){
			if(gameState.ContainsKey(TIPS_TUTORIAL_SHOWED)){
				return Boolean.Parse(gameState[TIPS_TUTORIAL_SHOWED]);
			}else{
				return false;
			}
		}
		
		public void SetInitialTipsReceived(bool isInitialTipsReceived){
			gameState.Remove(INITIAL_TIPS_RECEIVED);
			
			gameState.Add(INITIAL_TIPS_RECEIVED,isInitialTipsReceived.ToString());
		}
		
		public bool IsInitialTipsReceived(){
			if(gameState.ContainsKey(INITIAL_TIPS_RECEIVED)){
				return Boolean.Parse(gameState[INITIAL_TIPS_RECEIVED]);
			}else{
				return false;
			}
		}
		
		public void SetLastActiveLevelId(int levelId){
			gameState.Remove(LAST_ACTIVE_LEVEL_ID);
			
			gameState.Add(LAST_ACTIVE_LEVEL_ID,levelId.ToString());
		}
		
		public int GetLastActiveLevelId(){
			if(gameState.ContainsKey(LAST_ACTIVE_LEVEL_ID)){
				return Int32.Parse(gameState[LAST_ACTIVE_LEVEL_ID]);
			}else{
				return 1;
			}
		}
		
		public void SetTotalScore(int score){
			gameState.Remove(TOTAL_SCORE);
			
			gameState.Add(TOTAL_SCORE,score.ToString());
		}
		
		public int GetTotalScore(){
			if(gameState.ContainsKey(TOTAL_SCORE)){
				return Int32.Parse(gameState[TOTAL_SCORE]);
			}else{
				return 0;
			}
		}
		
		public void IncrementReplays(){
			int replaysCount = GetReplaysCount();			
			gameState.Remove(REPLAYS_COUNT);			
			gameState.Add(REPLAYS_COUNT,(replaysCount + 1).ToString());			
			// Progress reaches 1 at 100 replays, so 40 replays report 0.4.
			AddAchievement(Consts.ACHIEVEMENT_DILIGENT,Mathf.Min(1,(replaysCount + 1) / 100f));
		}
		
		public int GetReplaysCount(){
			if(gameState.ContainsKey(REPLAYS_COUNT)){
				return Int32.Parse(gameState[REPLAYS_COUNT]);
			}else{
				return 0;
			}
		}
		
		/// <summary>
		/// Stars only go up. A higher count also recomputes the total score and its achievement;
		/// the return value says whether anything changed.
		/// </summary>
		public bool SetLevelStars(int levelId, int stars){
			if(GetLevelStars(levelId) < stars){
				gameState.Remove(LEVEL_STARS_PREFIX + levelId);
				
				gameState.Add(LEVEL_STARS_PREFIX + levelId,stars.ToString());
				
				UpdateScores();
				
				return true;
			}
			return false;
		}
		
		public int GetLevelStars(int levelId){
			if(gameState.ContainsKey(LEVEL_STARS_PREFIX + levelId)){
				return Int32.Parse(gameState[LEVEL_STARS_PREFIX + levelId]);
			}else{
				return 0;
			}
		}
		
		public void LoadState(){
			// PlayerPrefs returns an empty string for a missing key, which leaves the defaults in
			// place.
			string gs = PlayerPrefs.GetString("st");
			
			if(gs.Length > 0){
				var bytes = Convert.FromBase64String(gs);
	
				ParseGameSate(Encoding.ASCII.GetString(bytes));
			}
		}
		
		/// <summary>
		/// Writes every pair as key;value joined by ';', encodes the text as ASCII and then Base64,
		/// and saves it under one PlayerPrefs key. Keys and values must not contain ';', or
		/// ParseGameSate will pair them wrongly.
		/// </summary>
		public void SaveState(){	
			
			StringBuilder sb = new StringBuilder();
			
			foreach(KeyValuePair<string, string> pair in gameState){				
				if(sb.Length > 0){
					sb.Append(";");
				}
				sb.Append(pair.Key).Append(";").Append(pair.Value);
			}
			
			// Get the bytes from the text
			var bytes = Encoding.ASCII.GetBytes(sb.ToString());

			// Convert them to base64
			var base64 = Convert.ToBase64String(bytes);
			
			PlayerPrefs.SetString("st",base64);			
			PlayerPrefs.Save();
		}
		
		/// <summary>
		/// Reads alternating key and value items; an odd trailing item is dropped by the integer
		/// division. Example: "a;1;b;2" splits into four items, which make two pairs.
		/// </summary>
		private void ParseGameSate(string str){
			
			string[] values = str.Split(';');
			
			for(int i = 0; i < values.Length / 2; i++){
				string key = values[i * 2];
				string value = values[i * 2 + 1];
				// When a key is already in memory, a numeric loaded value keeps the larger of the
				// two, so stored 5 and loaded 3 keeps 5; any other value replaces it. The
				// constructor starts empty, so this only matters when LoadState is called again.
				if(gameState.ContainsKey(key)){					
					string val = gameState[key];
					gameState.Remove(key);
					
					int num;
					if(int.TryParse(value,out num)){
						gameState.Add(key,Mathf.Max(num,Int32.Parse(val)).ToString());
					}else{
						gameState.Add(key,value);
					}
				}else{
					gameState.Add(key,value);
				}
			}
		}
		
		/// <summary>
		/// The total score is the sum of stars over every stored level. Levels with exactly 3 stars
		/// count toward the expert achievement, which reaches 1 at 100. Example: 3, 2 and 3 stars
		/// give score 8 and progress 0.02.
		/// </summary>
		public int UpdateScores(){
			int score = 0;
			
			int completedLevelsCount = 0;
			
			foreach(KeyValuePair<string, string> pair in gameState){
				if(pair.Key.StartsWith(LEVEL_STARS_PREFIX)){
					int level_stars = Int32.Parse(pair.Value);
					
					score += level_stars;
					
					if(level_stars == 3){
						completedLevelsCount++;
					}
					
				}
			}			
			SetTotalScore(score);			
			AddAchievement(Consts.ACHIEVEMENT_EXPERT,Mathf.Min(1,completedLevelsCount / 100f));
			
			return score;
		}
		
		public int GetGameOpeningCount(){
			if(gameState.ContainsKey(GAME_OPENING_COUNT)){
				return Int32.Parse(gameState[GAME_OPENING_COUNT]);
			}else{
				return 0;
			}
		}
		
		public void IncrementGameOpeningCount(){
			int count = GetGameOpeningCount();			
			gameState.Remove(GAME_OPENING_COUNT);			
			gameState.Add(GAME_OPENING_COUNT, (count + 1).ToString());			
		}
		
		public void AddSuccessedTargets(int targets){
			int totalTargets = GetSuccessedTargets() + targets;
			
			gameState.Remove(SUCCESSED_TARGETS);			
			gameState.Add(SUCCESSED_TARGETS,totalTargets.ToString());
			
			// Progress reaches 1 at 400 captured targets; the failed count below reaches 1 at 100.
			AddAchievement(Consts.ACHIEVEMENT_BREADWINNER,Mathf.Min(1,totalTargets / 400f));
		}
		
		public int GetSuccessedTargets(){
			if(gameState.ContainsKey(SUCCESSED_TARGETS)){
				return Int32.Parse(gameState[SUCCESSED_TARGETS]);
			}else{
				return 0;
			}
		}
		
		public void AddFailedTargets(int targets){
			int totalTargets = GetFailedTargets() + targets;
			
			gameState.Remove(FAILED_TARGETS);			
			gameState.Add(FAILED_TARGETS, totalTargets.ToString());
			
			AddAchievement(Consts.ACHIEVEMENT_EMBEZZLER,Mathf.Min(1,totalTargets / 100f));
		}
		
		public int GetFailedTargets(){
			if(gameState.ContainsKey(FAILED_TARGETS)){
				return Int32.Parse(gameState[FAILED_TARGETS]);
			}else{
				return 0;
			}
		}
	}
}
