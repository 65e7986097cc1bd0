/*
 * Tracks achievement progress as a single MonoBehaviour that lives across scene loads, reporting
 * through Unity's Social API on iPhone when the local user is authenticated and writing completion
 * flags to PlayerPrefs otherwise. On the authenticated path enum values become platform strings
 * through AchievementIdentifierDataMapper; on the other path the enum name is used instead.
 * AddAchievementsProgress fills m_achievementsToReportList, and ReportAchievementsProgress walks
 * that list by index, one entry per call, starting the next entry itself. m_achievementsArray
 * caches the server's achievement list; it is filled after authentication, cleared at the start of
 * each report and refilled inside its load callback, and IsAchievementComplete reads it when
 * authenticated.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using Evolution;

namespace Evolution.Achievements
{
	public class AchievementManager : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake; stays null until the first instance has woken.
		/// </summary>
		public static AchievementManager Instance { get; private set; }
		private static bool m_loadAchievementsUI;
		private static bool m_loadLeaderboardsUI;

		/// <summary>
		/// Replaced as a whole by AddAchievementsProgress and read by index in
		/// ReportAchievementsProgress; keys are platform strings when authenticated and enum names
		/// otherwise.
		/// </summary>
		private List<KeyValuePair<string, double>> m_achievementsToReportList;
		
		//Belohnungsmanagement
		public List<KeyValuePair<AchievementIdentifier, string>> achievemetToRewardMap;
		
		//Gibt es schon ein Array mit allen Achievementys?
		public IAchievement[] m_achievementsArray = null;
		
		/// <summary>
		/// Registers HandleLevelLeft on the static EvoApplication.LevelLeft event as soon as the
		/// component object is constructed, before Awake runs.
		/// </summary>
		public AchievementManager()
		{
			EvoApplication.LevelLeft += HandleLevelLeft;
		}
		
		void Awake()
		{
			// A second instance throws here, before Instance is replaced, so the first one stays
			// registered.
			if(Instance != null)
				throw new InvalidOperationException("AchievementManager is a singletone-class");

			// Pairs achievements with item names; one achievement per entry, and a List so the
			// insertion order is kept.
			achievemetToRewardMap = new List<KeyValuePair<AchievementIdentifier, string>>();
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_2_Bison, "item_child_warshirt"));
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_5_Waterhose, "item_child_chestprotect"));
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_7_Done, "item_child_quiver"));
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_8_Done, "item_child_wolfskin"));
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_11_Fast, "item_child_shild"));

			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_3_Done, "char_child_pants_b"));
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_6_Done, "char_child_pinny_b"));
			achievemetToRewardMap.Add(new KeyValuePair<AchievementIdentifier, string>(AchievementIdentifier.Level_10_Fast, "char_child_shoes_b"));

			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		
		public bool isGameCenterAvailable()
		{
			// This makes it easy to run the same codebase on multiple platforms

			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Meant as the authentication result callback; on success it starts the asynchronous load
		/// that fills m_achievementsArray.
		/// </summary>
		public void ProcessAuthentication(bool success) 
		{
			if (success) 
			{
				Debug.Log("Authentication successful.");
				IHDebug.Instance.Log("Authentication successful.");
				LoadAchievements();

				// Hide the banner that iOS shows when we report achievement completion:
				// We show our own congratulations banner, and don't want the two to overlap
				GameCenterPlatform.ShowDefaultAchievementCompletionBanner(false);
			}
			else
			{
				Debug.Log ("Failed to authenticate");
				IHDebug.Instance.Log("Failed to authenticate");
			}
		}

		private void LoadAchievements() {
			Social.LoadAchievements(ProcessLoadedAchievements);
		}

		private void ProcessLoadedAchievements(IAchievement[] achievements) 
		{
			if(null != m_achievementsArray)
				m_achievementsArray = null;
			
			// An empty result leaves the cache null, so while authenticated IsAchievementComplete
			// returns false for every identifier.
			if (achievements.Length > 0) 
			{
				IHDebug.Instance.Log(achievements.Length + " achievements loaded.");
				m_achievementsArray = achievements;
			}
			else
			{
				IHDebug.Instance.Log("No achievements found");
			}
		}
		
		/// <summary>
		/// When authenticated only the cached server list counts, and a matching id that is not
		/// completed returns false; otherwise it reads the PlayerPrefs flag, for example key
		/// "IH_ACHIEVEMENT_Level_1_Done" with value 1.
		/// </summary>
		public bool IsAchievementComplete(AchievementIdentifier identifier)
		{
			string identifierToCheck = AchievementIdentifierDataMapper.stringIdentifierFromAchievementIdentifier(identifier);
			
			if (IsUserAuthenticated()) {
				if (null != m_achievementsArray) {
					foreach(IAchievement achievement in m_achievementsArray) {
						if(achievement.id == identifierToCheck) {
							if(achievement.completed)
								return true;
						}
					}
				}
			} else {
				if(PlayerPrefs.GetInt("IH_ACHIEVEMENT_" + identifier.ToString(),0) == 1){
					IHDebug.Instance.Log("IH_ACHIEVEMENT_" + identifier.ToString() + " GET");
					return true;				
				}
			}
			
			return false;
		}
		
		public void ShowAchievementUI()
		{
			IHDebug.Instance.Log("STARTING TO SHOW ACHIEVEMENTS!");
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				IHDebug.Instance.Log("trying to show achievements...");
				if (IsUserAuthenticated())
				{
					Social.ShowAchievementsUI();
				}else
				{
					IHDebug.Instance.Log("cant show achievements - user not authenticated");
				}
			}
			else
			{
				IHDebug.Instance.Log("This is no IPhonePLayer! So no Gamecenter :/ sry");
			}

		}
		
		public bool IsUserAuthenticated()
		{
			// True only on the iPhone player with an authenticated local user; every other
			// platform takes the PlayerPrefs branches.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if(Social.localUser.authenticated)
					return true;
				else
					return false;
			}else{
				return false;
			}

		}

		/// <summary>
		/// The authenticated branch replaces the pending list even when it is empty but only starts
		/// reporting for a non-empty one. The other branch leaves the previous list in place when
		/// given an empty one.
		/// </summary>
		public void AddAchievementsProgress(List<KeyValuePair<AchievementIdentifier,double>> achievementsList)
		{
			if(IsUserAuthenticated())
			{
				List<KeyValuePair<string, double>> achievementsToReport = new List<KeyValuePair<string, double>>();
				
				foreach(KeyValuePair<AchievementIdentifier,double> identifierKeyValuePair in achievementsList)
				{
					Debug.Log ("Adding AChievmetn to report list: " + AchievementIdentifierDataMapper.stringIdentifierFromAchievementIdentifier(identifierKeyValuePair.Key ));
					achievementsToReport.Add(new KeyValuePair<string, double>(AchievementIdentifierDataMapper.stringIdentifierFromAchievementIdentifier(identifierKeyValuePair.Key),identifierKeyValuePair.Value));
				}
				
				this.m_achievementsToReportList = achievementsToReport;
				if (achievementsToReport.Count > 0)
					this.ReportAchievementsProgress(0);
			}else {
				List<KeyValuePair<string, double>> achievementsToReport = new List<KeyValuePair<string, double>>();

				if (achievementsList.Count > 0)
				{
					foreach(KeyValuePair<AchievementIdentifier,double> identifierKeyValuePair in achievementsList)
					{
						Debug.Log ("Adding AChievmetn to report list: " + identifierKeyValuePair.Key);
						achievementsToReport.Add(new KeyValuePair<string, double>(identifierKeyValuePair.Key.ToString(),identifierKeyValuePair.Value));
					}
				
					this.m_achievementsToReportList = achievementsToReport;
					this.ReportAchievementsProgress(0);
				}
			}
		}

		/// <summary>
		/// index must be within m_achievementsToReportList. The cache is cleared first, so until
		/// the load callback fires, lookups against it find nothing.
		/// </summary>
		public void ReportAchievementsProgress(int index)
		{
			if (null != m_achievementsArray) {
				m_achievementsArray = null;
			}
			
			if (IsUserAuthenticated())
			{
				// The next entry is started from inside this callback, so each entry waits for its
				// own fresh load of the server list.
				Social.LoadAchievements((achievements) => 
				                        {
					//Achievement array erneuern
					m_achievementsArray = achievements;
					
					KeyValuePair<string, double> achievementToReport = m_achievementsToReportList[index];
					string stringIdentifier = achievementToReport.Key;
					double progress = achievementToReport.Value;
					
					// Retreive the achievement, if we already have a progress and we don't want to lower it
					IAchievement loadedAchievement = GetAchievement(stringIdentifier);
					if (null != loadedAchievement) 
					{
						// Adds to the stored percentage rather than replacing it: 40 stored plus
						// 30 reported gives 70, and 80 plus 30 gives 110, which passes the check
						// below.
						progress += loadedAchievement.percentCompleted;
					}
					if(progress >= 100){
						// The local flag is keyed by the enum name, like the offline branch
						// and IsAchievementComplete.
						PlayerPrefs.SetInt("IH_ACHIEVEMENT_"+AchievementIdentifierDataMapper.identifierFromProductKey(stringIdentifier),1);
						Debug.Log("ACHIEVEMENTPROGRESS REPORTED IHACHIEVEMENT_"+stringIdentifier);
						IHDebug.Instance.Log("ACHIEVEMENTPROGRESS REPORTED IHACHIEVEMENT_"+stringIdentifier);
					}
					
					// The report runs asynchronously; the next entry starts without waiting for
					// this result.
					Social.ReportProgress(stringIdentifier, progress,(success) => {
						if (success) {
							IHDebug.Instance.Log( success ? "Reported progress successfully" : "Failed to report progress");
							IHDebug.Instance.Log(stringIdentifier);
							Debug.Log(success ? "Reported progress successfully" : "Failed to report progress");
						}
					});
					
					// Start next report
					index++;
					if (index < m_achievementsToReportList.Count)
						ReportAchievementsProgress(index);
				});
			} else {

				Debug.Log ("Index: "+index+ " Count: "+ m_achievementsToReportList.Count);
				// Every entry is flagged complete with 1 whatever its progress value; for example
				// (Level_1_Done, 25) stores IH_ACHIEVEMENT_Level_1_Done = 1.
				KeyValuePair<string, double> achievementToReport = m_achievementsToReportList[index];
				
				string stringIdentifier = achievementToReport.Key;
				
				Debug.Log ("AchuievementID:"+stringIdentifier);
				string stringToSave = "IH_ACHIEVEMENT_" +stringIdentifier;
					Debug.Log ("String to Save= "+stringIdentifier);
				
				PlayerPrefs.SetInt(stringToSave,1);
					
				
				Debug.Log("ACHIEVEMENTPROGRESS REPORTED IHACHIEVEMENT_"+stringIdentifier);
				IHDebug.Instance.Log("ACHIEVEMENTPROGRESS REPORTED IHACHIEVEMENT_"+stringIdentifier);
					
				
				// Start next report
				index++;
				// This branch recurses synchronously, so a list of n entries nests n calls.
				if (index < m_achievementsToReportList.Count)
					ReportAchievementsProgress(index);

			}

		}
		
		/// <summary>
		/// Linear search by id over the cache; null when the cache is empty or no id matches.
		/// </summary>
		private IAchievement GetAchievement(string achievementID)
		{
			if (null != m_achievementsArray) {
				foreach( IAchievement achievement in m_achievementsArray) {
					if(achievement.id == achievementID) {
						return achievement;	
					}
				}
			}
			return null;
		}

		private void HandleLevelLeft ()
		{
		}


	}
}
