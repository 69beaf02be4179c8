// Stand-in for Unity's Social API (UnityEngine.Social and UnityEngine.SocialPlatforms): calls go to
// Social.Active; until a plug-in replaces it, that is Unity's Local platform, which here has no
// sign-in service to reach, so its user never signs in and its requests fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}

	public class Local : ISocialPlatform, ILocalUser {
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return false; } }

		public void Authenticate(ILocalUser user, Action<bool> callback) {
			Debug.Log("Social: no sign-in service on the local platform");
			callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			callback(false);
		}

		public void ShowAchievementsUI() {
			Debug.Log("Social: not signed in, no achievements to show");
		}
	}
}

namespace UnityEngine {
	public static class Social {
		class Session {
			public ISocialPlatform active = new Local();
		}

		public static ISocialPlatform Active {
			get { return PluginRunner.State<Session>().active; }
			set { PluginRunner.State<Session>().active = value; }
		}

		public static ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void ShowAchievementsUI() {
			Active.ShowAchievementsUI();
		}
	}
}
