/*
 * Ends a level when the player touches this trigger: it records a victory and the player's score
 * in GameManager, turns off the controls and UI, and starts the player's and the camera's victory
 * moves. Two delayed coroutines follow: the shadow animation at 2 s, then at 3 s the UI is hidden
 * and the GameOver scene loads, which reads the stored result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoalManager : MonoBehaviour
{
	public PauseManager pauseManager;
	public float pullForce;
	public Animator shadowAnim;
	
	private GameObject player;
	private Transform viewCam;
	private CameraFly camFly;
	private PlayerController playerControl;
	private GameManager GM;
	private HashIDs hash;
	private bool entered;
	private AudioSource audioEnd;
	private AudioSource audioHedgy;
	
	private AsyncOperation async = null;
	
	void Awake ()
	{
		GM = GameManager.Instance;
		// Needs objects tagged Player and GameController, plus a child named ViewCam.
		player = GameObject.FindGameObjectWithTag("Player");
		playerControl = player.GetComponent<PlayerController>();
		camFly = Camera.main.GetComponent<CameraFly>();
		viewCam = transform.Find("ViewCam");
		hash = GameObject.FindGameObjectWithTag("GameController").GetComponent<HashIDs>();
		// Indexes 0 and 1 follow the component order on this object, which must have at least two
		// AudioSources.
		audioHedgy = GetComponents<AudioSource>()[0];
		audioEnd = GetComponents<AudioSource>()[1];
	}
	
	void OnTriggerEnter(Collider other)
	{
		// The entered flag lets this run once, even if the player leaves and touches the trigger
		// again.
		if(other.gameObject == player && !entered)
		{
			entered = true;
			GM.gameResult = Constants.RESULT_VICTORY;
			GM.setLevelScore(playerControl.getScore());
			playerControl.EnableControls(false);
			playerControl.EnableUI(false);
			playerControl.EnableCameraButton(false,0f);
			Victory(other);
			PlayHappySound();
			StartCoroutine(SetShadow(2f));
			StartCoroutine(ShowVictory(3f));
		}
	}
	
	void Victory(Collider other)
	{
		// Passes the direction from the player to the goal, and turns the camera yaw by 180
		// degrees from ViewCam's rotation.
		playerControl.Victory(this.transform.position-other.transform.position);
		camFly.ShowVictory(viewCam.position,new Vector3(viewCam.rotation.eulerAngles.x,viewCam.rotation.eulerAngles.y-180f,viewCam.rotation.eulerAngles.z));
	}
	
	void PlayHappySound()
	{
		audioEnd.Play();
		audioHedgy.Play();
	}
	
	IEnumerator SetShadow(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		shadowAnim.SetTrigger(hash.shadowTrigger);
	}
	
	IEnumerator ShowVictory(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		pauseManager.EnableAllUI(false);
		// Loads synchronously, replacing the current scene.
		SceneManager.LoadScene("GameOver");
	}
}
