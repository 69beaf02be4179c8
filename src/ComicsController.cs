/*
 * Runs the intro comics scene. Awake caches the shared GameManager and MusicHandler instances, the
 * HashIDs component on the GameController-tagged object and this object's AudioSource, and
 * subscribes to state changes. Start stops the music and localizes the loading caption. LoadLevel
 * starts loading the level scene in the background, and Update then shows its progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ComicsController : MonoBehaviour {
	
	public GameObject preloadPanel;
	public Text preloadText;
	public Text preloadCaption;
	
	private GameManager GM;
	private MusicHandler MUSIC;
	private HashIDs hash;
	private AsyncOperation async;
	private bool loading = false;
	private AudioSource audio;
	
	void Awake()
	{
		hash = GameObject.FindGameObjectWithTag(Tags.gameController).GetComponent<HashIDs>();
		GM = GameManager.Instance;
		GM.OnStateChange += HandleOnStateChange;
		MUSIC = MusicHandler.Instance;
		audio = GetComponent<AudioSource>();
	}
	
	void HandleOnStateChange ()
	{
		GM.SetGameState(GameState.INTRO);
	}
	
	// GameManager outlives the scene, so the handler leaves with this controller.
	void OnDestroy ()
	{
		GM.OnStateChange -= HandleOnStateChange;
	}
	
	// Use this for initialization
	void Start () {
		MUSIC.Stop();
		preloadCaption.text = GameManager.I18N[Messages.LOADING].ToString();
	}

	// Update is called once per frame
	void Update () {
		if (loading && async != null)
		{
			// Progress runs from 0 to 1, so a progress of 0.456 shows as Floor(45.6) = "45 %".
			// Both flags are set only in LoadLevel.
			preloadText.text = Mathf.Floor(async.progress * 100).ToString() + " %";
		}
	}
	
	public void LoadLevel()
	{
		// This object's own audio stops and the panel appears before the load begins, so the
		// percentage shows from the first frame. The default single mode replaces this scene when
		// loading ends.
		audio.Stop();
		preloadPanel.SetActive(true);
		loading = true;
		async = SceneManager.LoadSceneAsync(Constants.SCENE_LEVEL);
	}
}
