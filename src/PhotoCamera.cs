/*
 * Takes an in-game photo, shows it on a panel and lets the player share or dismiss it. TakeAPic
 * pauses the game, locks the player's controls and sets a flag. The next LateUpdate runs a
 * coroutine chain: wait for the camera to reach its photo position, render the main camera to a
 * JPEG file, then load that file into the panel's image and show the panel. The file name is kept
 * in a field. SharePhoto sends the file to Android's share dialog, and ClosePhotoPanel deletes it
 * before handing control back.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using System;
using System.Collections.Generic;

public class PhotoCamera : MonoBehaviour {
	public GameObject photoPanel;
	public RawImage photoImage;

	public PauseManager pauseManager;

	private bool takeHiResShot;
	private Camera camera;
	private GameObject player;
	private PlayerController playerControl;
	private CameraFly camFly;
	private string filename;
	private RectTransform photoRect;

	private GameManager GM;

	/// <summary>
	/// The name combines size and a timestamp to the second, e.g. screen_1920x1080_ plus date and
	/// time, so two shots in the same second share a name.
	/// </summary>
	public static string ScreenShotName(int width, int height) {
		return string.Format("{0}/screen_{1}x{2}_{3}.jpg", Application.persistentDataPath, width, height, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
	}

	// Use this for initialization
	void Awake () {
		GM = GameManager.Instance;
		camera = Camera.main;
		camFly = camera.GetComponent<CameraFly> ();
		player = GameObject.FindGameObjectWithTag ("Player");
		playerControl = player.GetComponent<PlayerController> ();
		photoRect = photoImage.GetComponent<RectTransform> ();
	}
	void Start () {
	}

	public void ClosePhotoPanel () {
		Debug.Log ("ClosePhotoPanel() --- " + System.DateTime.Now);
		if (File.Exists (filename)) {
			File.Delete(filename);
		}
		photoPanel.SetActive (false);
		Destroy(photoImage.texture);
		EnablePlayer ();
	}

	public void TakeAPic () {
		Debug.Log ("SMILE!!! " + System.DateTime.Now);
		pauseManager.PauseAllInGame (true);
		takeHiResShot = true;
		playerControl.EnableControls (false);
		playerControl.photo = true;
		playerControl.EnableCameraButton (false);
		playerControl.EnableFaceCamera (false);

		var eventParams = new Dictionary<string,object>{ { "levelNum", GM.currLevel } };
		Analytics.CustomEvent("photo", eventParams);
	}

	void LateUpdate () {
		// Clearing the flag first means the coroutine chain starts only once per TakeAPic call.
		if (takeHiResShot) {
			takeHiResShot = false;
			StartCoroutine (ProcessTakingPhoto ());
		}
	}

	/// <summary>
	/// Each step runs to completion before the next, so the photo is rendered only after the camera
	/// is in place and loaded only after it is written.
	/// </summary>
	private IEnumerator ProcessTakingPhoto () {
		yield return PositionCamera ();
		yield return TakePhoto ();
		yield return LoadPhoto ();
	}

	private IEnumerator PositionCamera () {
		StartCoroutine(camFly.ShowPhoto());
		
		// Waits frame by frame; if positionReady never turns true, the chain stops here.
		while (!camFly.positionReady) {
			yield return 0;
		}
	}

	private IEnumerator LoadPhoto () {
		pauseManager.SetCameraBlur (true);
		Debug.Log ("Start loading shot --- " + filename + " --- " + System.DateTime.Now);
		// TakePhoto writes the file synchronously before this step starts, so the loop normally
		// passes straight through.
		while (!File.Exists (filename)) {
			yield return 0;
		}

		Debug.Log ("File exists --- " + System.DateTime.Now);
		byte[] fileData;
		fileData = File.ReadAllBytes(filename);
		// LoadImage resizes the texture to the decoded JPEG, so the panel's rectangle size only
		// sets the starting dimensions.
		Texture2D photoTexture = new Texture2D((int)photoRect.rect.width, (int)photoRect.rect.height);
		photoTexture.LoadImage(fileData);

		Debug.Log ("Texture loaded --- " + System.DateTime.Now);
		Debug.Log ("Texture width = " + photoRect.rect.width + " - height = " + photoRect.rect.height);
		photoImage.texture = photoTexture;
		
		photoPanel.SetActive (true);
		playerControl.CameraSound ();
		camFly.MoveBackWithoutDelay ();
	}

	public void SharePhoto () {
		var eventParams = new Dictionary<string,object>{ { "levelNum", GM.currLevel } };
		Analytics.CustomEvent("shared", eventParams);

		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		// The share intent points at the saved file by a file URI, so it works only while the file
		// exists, before ClosePhotoPanel deletes it.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + filename);            
		
		intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
		string shareText = GameManager.I18N [Messages.SHARE_MSG].ToString().Replace("[HASHTAG]", "#hedgehoggoeshome")
			+ "http://play.google.com/store/apps/details?id=com.example.game";
		
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), GameManager.I18N[Messages.GAME_NAME].ToString());
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");		
		currentActivity.Call("startActivity", jChooser);
	}

	private IEnumerator TakePhoto() {
		RenderTexture rt = new RenderTexture (Screen.width, Screen.height, 24);
		// The camera renders into rt only while it is the target, and ReadPixels copies from the
		// active render texture. So both are set before reading and cleared before rt is
		// destroyed.
		camera.targetTexture = rt;
		Texture2D screenShot = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
		camera.Render ();
		RenderTexture.active = rt;
		screenShot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		byte[] bytes = screenShot.EncodeToJPG ();
		Destroy(screenShot);
		filename = ScreenShotName (Screen.width, Screen.height);
		System.IO.File.WriteAllBytes (filename, bytes);
		Debug.Log (string.Format ("Took screenshot to: {0}", filename));
		yield return 0;
	}

	private void EnablePlayer () {
		pauseManager.SetCameraBlur (false);
		pauseManager.PauseAllInGame (false);
		playerControl.photo = false;
		playerControl.EnableControls (true);
		playerControl.EnableCameraButton (true);
	}
}
