/*
 * Drives the gameplay camera through scripted views around the player found by the Player tag.
 * These are an intro view at its ViewCam child, the scene's starting pose, a target preview with a
 * hint, and death, photo and victory views. Start pauses the player and hides its UI; outside the
 * first level, a click in Update restores the start pose, enables FollowPlayer and unpauses. Each
 * move is a coroutine that blends position and yaw-unwrapped rotation with SmoothStep, clearing
 * positionReady until it finishes. FollowPlayer is turned off for still views, and photo blocks
 * Update until MoveBackWithoutDelay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

using  Mathf = UnityEngine.Mathf;
using  Matrix4x4 = UnityEngine.Matrix4x4;
using  Time = UnityEngine.Time;
using  Screen = UnityEngine.Screen;
using UnityEngine.SceneManagement;




public class CameraFly : MonoBehaviour 
{
	public	GameObject	hint;
	/// <summary>
	/// Cleared when a move starts and set when it ends, so other code can poll it.
	/// </summary>
	[HideInInspector]
	public	bool 		positionReady;



	Transform 			player;				
	Transform 			viewCam;			



	/// <summary>
	/// Captured in Awake, before Start moves the camera, so the starting pose can be restored
	/// later.
	/// </summary>
	private	Vector3		initialPosition;	
	private	Vector3		initialRotation;	
	/// <summary>
	/// Saved by ShowPhoto; MoveBackWithoutDelay returns to this position.
	/// </summary>
	private	Vector3 	prevPosition;		
	private	Vector3 	prevRotation;		

	FollowPlayer 		followPlayer;		
	PlayerController 	playerControl;		


	/// <summary>
	/// Becomes true once play starts, so the click branch in Update runs at most once.
	/// </summary>
	bool				follow;				
	GameObject			magicPlace;			


	string				hintText;			
	/// <summary>
	/// True during the photo view; Update does nothing while it is set.
	/// </summary>
	bool				photo;				


	void Awake()
	{
		player		 	= GameObject.FindGameObjectWithTag("Player").transform;
		playerControl	= player.GetComponent<PlayerController> ();

		followPlayer 	= GetComponent<FollowPlayer>();
		viewCam 		= player.Find ("ViewCam");

		initialPosition = transform.position;
		initialRotation = transform.rotation.eulerAngles;

		hintText = GameManager.I18N [Messages.SAFE].ToString ();
	}



	void Start ()
	{
		// Places the camera one unit behind ViewCam along its current forward, with no animation.
		MoveToPositionImmediately (viewCam.position, 1, new Vector3 (30.0f, 270.0f, 0));

		playerControl.EnableFaceCamera (false);
		playerControl.EnableCameraButton (false, 0.0f);

		playerControl.paused = true;
		playerControl.EnableUI (false);

		magicPlace = GameObject.FindGameObjectWithTag ("Magic");
	}



	void	Update()
	{
		if (photo) 
		{
			return;
		}

		if (!follow) 
		{
			if (!playerControl.firstLevel) 
			{
				// A click in the same frame as Escape does not start play.
				if (Input.GetMouseButtonDown (0) && !Input.GetKeyDown (KeyCode.Escape)) 
				{
					follow = true;

					if (magicPlace) 
					{
						magicPlace.GetComponent<MagicPlace> ().EnableSound ();
					}


					// The coroutine stops at its first wait before moving anything.
					// SetRelativeCamPosition below therefore records the offset from the intro
					// pose.
					StartCoroutine (MoveToTarget (initialPosition, 1, initialRotation, 0.0f));

					followPlayer.enabled = true;


					playerControl.EnableFaceCamera (true);
					playerControl.paused = false;


					playerControl.setInputType();


					followPlayer.SetRelativeCamPosition ();


					playerControl.EnableUI (true);
					playerControl.EnableCameraButton (true, 0.0f);


				}
			}
		}
	}



	/// <summary>
	/// Waits, shows the text, then hides it after Constants.HINT_DELAY.
	/// </summary>
	public	IEnumerator	ShowHint(string txt, float delayTime)						
	{
		yield return new WaitForSeconds (delayTime);


		hint.GetComponent<Text> ().text = txt;
		hint.SetActive (true);


		StartCoroutine (DisableHint (Constants.HINT_DELAY));											
	}



	IEnumerator	DisableHint(float delayTime)											
	{
		yield return new WaitForSeconds (delayTime);

		hint.SetActive (false);	
	}



	/// <summary>
	/// These start as parallel coroutines. The first move takes about one second, so the second,
	/// delayed by 1 second, starts near the start pose. The hint appears after 1 second and control
	/// returns after 3 seconds.
	/// </summary>
	public	void	ShowTarget()														
	{
		StartCoroutine (MoveToTarget (initialPosition, 1, initialRotation, 0.0f));
		StartCoroutine (MoveToTarget (new Vector3(83.51f, initialPosition.y, 11.1f), 1, initialRotation, 1.0f));		

		StartCoroutine (ShowHint (hintText, 1.0f));						

		StartCoroutine( MoveBackToInitial (3.0f));		
	}



	/// <summary>
	/// Besides returning the camera, this unpauses the player, restores its UI and clears
	/// firstLevel.
	/// </summary>
	IEnumerator MoveBackToInitial(float	delayTime)								
	{
		yield return new WaitForSeconds (delayTime);


		StartCoroutine (MoveToTarget (initialPosition, 1, initialRotation, 0.0f));										


		follow = true;
		followPlayer.enabled = true;


		playerControl.firstLevel = false;


		playerControl.EnableFaceCamera (true);


		playerControl.paused = false;


		playerControl.setInputType();


		playerControl.EnableUI (true);
		playerControl.EnableCameraButton (true, 0.0f);
	}



	/// <summary>
	/// The offset uses the forward direction before the new rotation is applied.
	/// </summary>
	void	MoveToPositionImmediately(Vector3 target, float distance, Vector3 rotation)				
	{


		Vector3 destPos = target - transform.forward * distance;					


		transform.position = destPos;

		transform.rotation = Quaternion.Euler(rotation);



	}



	IEnumerator	MoveToTargetWithoutDelay(Vector3 targetPos, float viewDistance, Vector3 targetRotation)			
	{
		positionReady = false;


		Vector3 sourcePos 	= transform.position;
		Vector3 sourceRot 	= transform.rotation.eulerAngles;


		// Unwraps the yaw so Lerp turns the short way. Example: from 350 to 10 becomes 350 to 370,
		// and from 10 to 350 becomes 10 to -10.
		if (Mathf.Abs( sourceRot.y - targetRotation.y) > 180.0f)												
		{
			targetRotation = new Vector3 (targetRotation.x, targetRotation.y + (targetRotation.y < sourceRot.y ? 360.0f : -360.0f), targetRotation.z);
		}


		// Like the offset above, destPos uses the forward direction at the start of the move, not
		// the target rotation.
		Vector3 destPos = targetPos - transform.forward * viewDistance;					


		float 		startTime = Time.realtimeSinceStartup;												



		// t is the real time since the start, so the move takes one second. The last loop pass is
		// skipped, so the rotation is set explicitly at the end.
		for( float t = 0.0f; t < 1.0f; t = Time.realtimeSinceStartup - startTime )						
		{
			transform.position = Vector3.Lerp (sourcePos, destPos, Mathf.SmoothStep(0, 1, t));			
			transform.rotation = Quaternion.Euler(Vector3.Lerp (sourceRot, targetRotation, Mathf.SmoothStep(0, 1, t)));	

			yield return 0;																			
		}

		transform.rotation = Quaternion.Euler(targetRotation);								

		positionReady = true;
	}



	/// <summary>
	/// Here t advances by Time.deltaTime, so the move lasts about one second of scaled time. Unlike
	/// MoveToTargetWithoutDelay, the rotation is not set again after the loop.
	/// </summary>
	IEnumerator	MoveToTarget(Vector3 targetPos, float viewDistance, Vector3 targetRotation, float delayTime)				
	{
		positionReady = false;


		yield return new WaitForSeconds (delayTime);



		Vector3 sourcePos 	= transform.position;
		Vector3 sourceRot 	= transform.rotation.eulerAngles;


		// Same yaw unwrapping as in MoveToTargetWithoutDelay.
		if (Mathf.Abs( sourceRot.y - targetRotation.y) > 180.0f)												
		{
			targetRotation = new Vector3 (targetRotation.x, targetRotation.y + (targetRotation.y < sourceRot.y ? 360.0f : -360.0f), targetRotation.z);
		}


		Vector3 destPos = targetPos - transform.forward * viewDistance;					

		for( float t = 0.0f; t < 1.0f; t += Time.deltaTime )						
		{
			transform.position = Vector3.Lerp (sourcePos, destPos, Mathf.SmoothStep(0, 1, t));			


			transform.rotation = Quaternion.Euler(Vector3.Lerp (sourceRot, targetRotation, Mathf.SmoothStep(0, 1, t)));	


			yield return 0;																			
		}


		positionReady = true;
	}



	/// <summary>
	/// Views the player from 3 units back, pitched 55 degrees, with yaw opposite to the player's.
	/// </summary>
	public	IEnumerator ShowDeath(float delayTime)												
	{
		yield return new WaitForSeconds (delayTime);


		followPlayer.enabled = false;
		StartCoroutine (MoveToTarget (viewCam.position, 3.0f, new Vector3(55, player.rotation.eulerAngles.y - 180.0f, 0), 0.0f));
	}



	/// <summary>
	/// Uses the real-time move, so the transition runs even when Time.timeScale is 0. Yielding on
	/// the inner coroutine makes ShowPhoto end only once the camera is in place.
	/// </summary>
	public	IEnumerator ShowPhoto()												
	{
		followPlayer.enabled = false;
		photo = true;


		prevPosition = transform.position;
		prevRotation = transform.rotation.eulerAngles;


		yield return StartCoroutine (MoveToTargetWithoutDelay (new Vector3(viewCam.position.x, player.position.y, viewCam.position.z), 1.0f, new Vector3(25.0f, player.rotation.eulerAngles.y - 180.0f, 0)));
	}		



	/// <summary>
	/// Returns to the saved position with initialRotation and re-enables following at once, not
	/// when the move ends.
	/// </summary>
	public	void MoveBackWithoutDelay()
	{
		StartCoroutine (MoveToTargetWithoutDelay (prevPosition, 1, initialRotation));

		photo = false;
		followPlayer.enabled = true;
	}



	/// <summary>
	/// A viewDistance of 0 lands the camera exactly on camPosition.
	/// </summary>
	public	void	ShowVictory(Vector3 camPosition, Vector3 camRotation)
	{
		followPlayer.enabled = false;

		StartCoroutine (MoveToTarget (camPosition, 0, camRotation, 0.0f));
	}
}
