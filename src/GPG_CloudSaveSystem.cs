using System;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

/// <summary>
/// Saves, loads, shows and deletes the player's progress through Play Games' saved games. A load
/// ends in GameManager.ProcessDataFromGPCloud, or sets gameLoadStatus to Failed when there is no
/// save, no sign-in or an error.
/// </summary>
public class GPG_CloudSaveSystem {
	public const string SAVE_NAME = "Progress";
	static GPG_CloudSaveSystem instance;
	public GameManager gameManager;
	public SaveGameData saveData;

	public static GPG_CloudSaveSystem Instance {
		get {
			if (instance == null) {
				instance = new GPG_CloudSaveSystem();
			}
			return instance;
		}
	}

	ISavedGameClient Client {
		get { return PlayGamesPlatform.Instance.SavedGame; }
	}

	void Open(string name, Action<SavedGameRequestStatus, ISavedGameMetadata> opened) {
		// Not signed in: asking Play Games before its activation would start it without saved games.
		if (!Social.localUser.authenticated) {
			opened(SavedGameRequestStatus.AuthenticationError, null);
			return;
		}
		Client.OpenWithAutomaticConflictResolution(name, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, opened);
	}

	public void SaveToCloud() {
		byte[] data = saveData.ToBytes();
		SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
			.WithUpdatedDescription("Level " + saveData.currLevel + " of " + saveData.maxLevel).Build();
		Open(SAVE_NAME, (status, meta) => {
			if (status != SavedGameRequestStatus.Success) {
				Debug.Log("Cloud save failed: " + status);
				return;
			}
			Client.CommitUpdate(meta, update, data, (s, m) => Debug.Log("Cloud save: " + s));
			// The stored counter tells the next start that the old save is already gone.
			gameManager.IncrementSaveCounter();
			PlayerPrefs.SetInt(GameManager.SAVE_COUNTER, gameManager.SaveCounter());
		});
	}

	public void LoadFromCloud(GameManager gm) {
		gameManager = gm;
		Load(SAVE_NAME);
	}

	void Load(string name) {
		Open(name, (status, meta) => {
			if (status != SavedGameRequestStatus.Success) {
				LoadFailed(status.ToString());
				return;
			}
			Client.ReadBinaryData(meta, (s, data) => {
				if (s != SavedGameRequestStatus.Success || data.Length == 0) {
					LoadFailed(data == null ? s.ToString() : "no save");
				} else {
					gameManager.ProcessDataFromGPCloud(SaveGameData.FromBytes(data));
				}
			});
		});
	}

	void LoadFailed(string why) {
		Debug.Log("Cloud load failed: " + why);
		gameManager.gameLoadStatus = GameManager.GameLoadStatus.Failed;
	}

	/// <summary>
	/// Play Games' own list of saves; the one the player picks is loaded.
	/// </summary>
	public void showUI() {
		Client.ShowSelectSavedGameUI("Saved games", 5, false, true, (status, meta) => {
			if (status == SelectUIStatus.SavedGameSelected) {
				Load(meta.Filename);
			}
		});
	}

	public void DeleteSavedGame(string name) {
		Open(name, (status, meta) => {
			if (status == SavedGameRequestStatus.Success) {
				Client.Delete(meta);
			}
		});
	}
}
