// Stand-in for the Google Play Games plug-in's platform (GooglePlayGames.PlayGamesPlatform and
// BasicApi.PlayGamesClientConfiguration): signing in answers as a local player, achievements
// reported are recorded in Achievements, saved games are files (see SavedGameClient.cs).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi {
	public struct PlayGamesClientConfiguration {
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();
		public bool EnableSavedGames { get; private set; }

		public class Builder {
			bool savedGames;

			public Builder EnableSavedGames() {
				savedGames = true;
				return this;
			}

			public PlayGamesClientConfiguration Build() {
				return new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
			}
		}
	}
}

namespace GooglePlayGames {
	public class PlayGamesLocalUser : ILocalUser {
		public bool authenticated { get; internal set; }
		public string userName { get { return authenticated ? "Local Player" : ""; } }
		public string id { get { return authenticated ? "local-" + Environment.UserName : ""; } }
	}

	public class PlayGamesPlatform : ISocialPlatform {
		class Session {
			public PlayGamesPlatform instance;
		}
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();
		readonly SavedGameClient savedGames;
		public readonly PlayGamesClientConfiguration Configuration;
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();

		PlayGamesPlatform(PlayGamesClientConfiguration config) {
			Configuration = config;
			savedGames = new SavedGameClient(this);
		}

		public static PlayGamesPlatform Instance {
			get {
				if (PluginRunner.State<Session>().instance == null) InitializeInstance(PlayGamesClientConfiguration.DefaultConfiguration);
				return PluginRunner.State<Session>().instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration config) {
			if (PluginRunner.State<Session>().instance != null) {
				Debug.LogWarning("PlayGamesPlatform already initialized. Ignoring this call.");
				return;
			}
			PluginRunner.State<Session>().instance = new PlayGamesPlatform(config);
		}

		public static PlayGamesPlatform Activate() {
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }
		public ISavedGameClient SavedGame { get { return savedGames; } }

		/// <summary>
		/// Sign-in here always succeeds and calls back at once, while the plug-in signs in through
		/// Google Play services and can report false.
		/// </summary>
		public void Authenticate(ILocalUser unused, Action<bool> callback) {
			user.authenticated = true;
			Debug.Log("PlayGames: signed in as " + user.userName + " (" + user.id + ")");
			callback(true);
		}

		public void SignOut() {
			user.authenticated = false;
			Debug.Log("PlayGames: signed out");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			if (user.authenticated) Achievements[achievementID] = progress;
			callback(user.authenticated);
		}

		/// <summary>
		/// This only logs the recorded achievements, where the plug-in opens the Play Games
		/// achievements screen.
		/// </summary>
		public void ShowAchievementsUI() {
			Debug.Log("PlayGames: achievements UI, " + (user.authenticated ? Achievements.Count + " unlocked: " + string.Join(", ", Achievements.Keys) : "not signed in"));
		}
	}
}
