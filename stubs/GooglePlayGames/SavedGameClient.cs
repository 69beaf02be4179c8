// Stand-in for the Google Play Games plug-in's saved games (GooglePlayGames.BasicApi.SavedGame):
// each saved game is <persistentDataPath>/savedgames/<name>.bin with its description and played
// time in <name>.meta; requests fail with AuthenticationError unless signed in with saved games on.
// The selection UI logs the saves and picks NextSelection (set by a test), else the player closes it.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi {
	public enum DataSource { ReadCacheOrNetwork }
}

namespace GooglePlayGames.BasicApi.SavedGame {
	public enum ConflictResolutionStrategy { UseLongestPlaytime }
	public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }
	public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, AuthenticationError = -3 }

	public interface ISavedGameMetadata {
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
	}

	public struct SavedGameMetadataUpdate {
		public string UpdatedDescription { get; private set; }
		public TimeSpan? UpdatedPlayedTime { get; private set; }

		/// <summary>
		/// Unlike the plug-in's builder, this one has no WithUpdatedPlayedTime or cover image
		/// setter, so playedTime stays null and CommitUpdate keeps the played time already stored.
		/// </summary>
		public class Builder {
			string description;
			TimeSpan? playedTime;

			public Builder WithUpdatedDescription(string description) {
				this.description = description;
				return this;
			}

			public SavedGameMetadataUpdate Build() {
				return new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPlayedTime = playedTime };
			}
		}
	}

	public interface ISavedGameClient {
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
		void Delete(ISavedGameMetadata metadata);
	}
}

namespace GooglePlayGames {
	public class SavedGameClient : ISavedGameClient {
		public static string NextSelection;
		readonly PlayGamesPlatform platform;

		internal SavedGameClient(PlayGamesPlatform platform) {
			this.platform = platform;
		}

		class Metadata : ISavedGameMetadata {
			public bool IsOpen { get; set; }
			public string Filename { get; set; }
			public string Description { get; set; }
			public TimeSpan TotalTimePlayed { get; set; }
		}

		static string PathOf(string name, string ext) {
			return Path.Combine(Application.persistentDataPath, "savedgames", name + ext);
		}

		static Metadata Load(string name, bool open) {
			string[] meta = File.Exists(PathOf(name, ".meta")) ? File.ReadAllLines(PathOf(name, ".meta")) : new[] { "", "0" };
			return new Metadata { IsOpen = open, Filename = name, Description = meta[0], TotalTimePlayed = TimeSpan.FromTicks(long.Parse(meta[1])) };
		}

		bool SignedIn { get { return platform.localUser.authenticated && platform.Configuration.EnableSavedGames; } }

		/// <summary>
		/// The source and resolutionStrategy arguments are ignored here and a file never conflicts,
		/// while the plug-in reads the cloud save and settles conflicting versions by the given
		/// strategy.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
			if (!SignedIn) {
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (!File.Exists(PathOf(filename, ".bin"))) {
				Directory.CreateDirectory(Path.GetDirectoryName(PathOf(filename, ".bin")));
				File.WriteAllBytes(PathOf(filename, ".bin"), new byte[0]);
			}
			callback(SavedGameRequestStatus.Success, Load(filename, true));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback) {
			if (!SignedIn) completedCallback(SavedGameRequestStatus.AuthenticationError, null);
			else if (!metadata.IsOpen) completedCallback(SavedGameRequestStatus.BadInputError, null);
			else completedCallback(SavedGameRequestStatus.Success, File.ReadAllBytes(PathOf(metadata.Filename, ".bin")));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) {
			if (!SignedIn) {
				callback(SavedGameRequestStatus.AuthenticationError, null);
				return;
			}
			if (!metadata.IsOpen) {
				callback(SavedGameRequestStatus.BadInputError, null);
				return;
			}
			string description = updateForMetadata.UpdatedDescription ?? metadata.Description;
			TimeSpan played = updateForMetadata.UpdatedPlayedTime ?? metadata.TotalTimePlayed;
			File.WriteAllBytes(PathOf(metadata.Filename, ".bin"), updatedBinaryData);
			File.WriteAllLines(PathOf(metadata.Filename, ".meta"), new[] { description, played.Ticks.ToString() });
			((Metadata)metadata).IsOpen = false;
			callback(SavedGameRequestStatus.Success, Load(metadata.Filename, false));
		}

		/// <summary>
		/// No screen is shown here and showCreateSaveUI and showDeleteSaveUI are ignored, while the
		/// plug-in opens the Play Games saved game selection screen.
		/// </summary>
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback) {
			string pick = NextSelection;
			NextSelection = null;
			if (!SignedIn) {
				callback(SelectUIStatus.AuthenticationError, null);
				return;
			}
			List<string> names = new List<string>();
			string dir = Path.GetDirectoryName(PathOf("x", ""));
			if (Directory.Exists(dir)) {
				foreach (string f in Directory.GetFiles(dir, "*.bin")) names.Add(Path.GetFileNameWithoutExtension(f));
			}
			names.Sort();
			if (names.Count > maxDisplayedSavedGames) names.RemoveRange((int)maxDisplayedSavedGames, names.Count - (int)maxDisplayedSavedGames);
			Debug.Log("PlayGames: " + uiTitle + ": " + string.Join(", ", names.ConvertAll(n => n + " (" + Load(n, false).Description + ")")));
			if (pick != null && names.Contains(pick)) callback(SelectUIStatus.SavedGameSelected, Load(pick, false));
			else callback(SelectUIStatus.UserClosedUI, null);
		}

		public void Delete(ISavedGameMetadata metadata) {
			File.Delete(PathOf(metadata.Filename, ".bin"));
			File.Delete(PathOf(metadata.Filename, ".meta"));
			Debug.Log("PlayGames: deleted saved game " + metadata.Filename);
		}
	}
}
