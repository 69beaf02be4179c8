/*
 * Keeps the camera trailing the player at the offset recorded by SetRelativeCamPosition, clamped
 * to a box of min and max limits. Each FixedUpdate, Follow builds five candidate positions running
 * from the normal offset to a point straight above the player. It picks the first candidate from
 * which a raycast toward the player meets nothing else. The chosen height depends on whether the
 * player's y moved by more than deltaPlayerY and whether the player is above upPlayerPos. The
 * camera then lerps toward that position.
 */
using UnityEngine;
using  Mathf = UnityEngine.Mathf;




public class FollowPlayer : MonoBehaviour 
{
	public float 		minX		= 0.0f;
	public float 		maxX		= 0.0f;
	public float 		minZ		= 0.0f;
	public float 		maxZ		= 0.0f;
	public float 		minY		= 0.0f;
	public float 		maxY		= 0.0f;



	public float 		smooth 		= 1.5f;		


	Transform 			player;						


	Vector3 			relCameraPos;				
	float 				relCameraPosMag;			


	Vector3 			newPos;						


	float 				prevPlayerY;				
	/// <summary>
	/// Starting camera height, used while the player is low.
	/// </summary>
	float 				downCameraPosY;				
	const float 		upCameraPosY 	= 9.9f;			
	const float 		deltaPlayerY 	= 0.07f;		

	const float 		upPlayerPos = 1.0f;				



	void Awake ()
	{
		player 				= GameObject.FindGameObjectWithTag("Player").transform;

		prevPlayerY 		= player.position.y;
		downCameraPosY 		= transform.position.y;
	}



	public	void SetRelativeCamPosition()				
	{
		relCameraPos 		= transform.position - player.position;
		// The ray length is the offset's length minus 0.5. Until this method runs, both the offset
		// and the length are zero.
		relCameraPosMag 	= relCameraPos.magnitude - 0.5f;
	}



	/// <summary>
	/// Fits the viewport to 16:9. For example, a 4:3 window gives scale_height 0.75: full width,
	/// 0.75 high, starting at y 0.125.
	/// </summary>
	void Calibrate ()
	{
		float target_ratio 	= 16f / 9f;
		float window_ratio 	= (float)Screen.width / (float)Screen.height;
		float scale_height 	= window_ratio / target_ratio;

		Camera camera 		= this.GetComponent<Camera>();


		if (scale_height < 1.0f) 
		{
			Rect rect 	= camera.rect;

			rect.width 	= 1.0f;
			rect.height = scale_height;
			rect.x 		= 0;
			rect.y 		= (1.0f - scale_height) / 2.0f;

			camera.rect = rect;
		} 
		else 										
		{
			float scalewidth 	= 1.0f / scale_height;

			Rect rect 	= camera.rect;

			rect.width 	= scalewidth;
			rect.height = 1.0f;
			rect.x 		= (1.0f - scalewidth) / 2.0f;
			rect.y 		= 0;

			camera.rect = rect;
		}

	}



	void Follow()			
	{
		Vector3 checkPosFirst 	= player.position + relCameraPos;


		Vector3 checkPosLast 	= player.position + Vector3.up * relCameraPosMag;


		Vector3 [] checkPos			= new Vector3[5];

		checkPos[0]					= checkPosFirst;
		checkPos[1]					= Vector3.Lerp (checkPosFirst, checkPosLast, 0.25f);
		checkPos[2]					= Vector3.Lerp (checkPosFirst, checkPosLast, 0.5f);
		checkPos[3]					= Vector3.Lerp (checkPosFirst, checkPosLast, 0.75f);
		checkPos[4]					= checkPosLast;
		

		// If no candidate passes, newPos keeps its previous value.
		for (int i = 0; i < checkPos.Length; i++) 
		{
			if (ViewingPosCheck (checkPos [i])) 
			{
				break;
			}
		}


		transform.position = Vector3.Lerp (transform.position, newPos, smooth * Time.deltaTime);			

	} 



	void FixedUpdate()
	{
		Follow();
	}



	/// <summary>
	/// Compares against the y from the previous call, and updates it on every call.
	/// </summary>
	bool checkPlayerFly ()
	{
		if (Mathf.Abs (player.transform.position.y - prevPlayerY) > deltaPlayerY) 
		{
			prevPlayerY = player.transform.position.y;
			return true;
		}

		prevPlayerY = player.transform.position.y;
		return false;
	}



	/// <summary>
	/// Returns false only when the ray hits something other than the player; a ray that hits
	/// nothing counts as clear. On success it also writes newPos.
	/// </summary>
	bool ViewingPosCheck (Vector3 checkPos) 
	{
		RaycastHit hit;

		int layerMask 	= 11;			


		if (Physics.Raycast(checkPos, player.position - checkPos, out hit, relCameraPosMag, layerMask))	
		{
			if (hit.transform != player)
			{
				return false;			
			}
		}


		if (checkPlayerFly()) 
		{
			newPos = new Vector3 (Mathf.Clamp (checkPos.x, minX, maxX), 
								   Mathf.Clamp(checkPos.y, minY, maxY), 
								   Mathf.Clamp (checkPos.z, minZ, maxZ));
		} 
		else if (player.position.y > upPlayerPos) 
		{
			newPos = new Vector3 (Mathf.Clamp (checkPos.x, minX, maxX), 
									upCameraPosY, 
									Mathf.Clamp (checkPos.z, minZ, maxZ));
		}
		else 
		{
			newPos = new Vector3 (Mathf.Clamp (checkPos.x, minX, maxX), 
								downCameraPosY, 
								Mathf.Clamp (checkPos.z, minZ, maxZ));
		}

		return true;
	}
}
