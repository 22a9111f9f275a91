// Stand-in for the Google Play Games sign-in and achievements service: a plain local platform.
// Sign-in always succeeds for the local player; unlocked achievements are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }
		public List<string> unlocked = new List<string>();

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }

		/// <summary>Makes this service Social's active platform.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static void ResetInstance() { instance = null; }

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}

		public void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (authenticated && progress >= 100 && !unlocked.Contains(id)) unlocked.Add(id);
			callback(authenticated);
		}

		public void ShowAchievementsUI() { Engine.Report("achievements: " + string.Join(", ", unlocked)); }
	}
}
