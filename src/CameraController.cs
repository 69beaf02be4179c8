/*
 * Places a map camera when the scene starts, then lets the touch pad scroll it sideways between
 * two limits. Start reads the current and highest unlocked level from GameManager and derives a
 * right limit from a level point's position. It then searches for the x at which objects tagged
 * CameraInvisible drop off the screen. The search result becomes the left limit, and FixedUpdate
 * keeps the camera between it and the right limit. Once the map end has been reached, a text is
 * shown while the camera sits within maxEndDelta of the right limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour 
{
	/// <summary>
	/// Number of passes in the placement search. With distanceMultiplier 0.75, the step after 32
	/// passes is about 0.0001 of baseDistance.
	/// </summary>
	public	int 				iterations = 32;
	public	float				baseDistance 			= 1.0f;
	public	float 				distanceMultiplier 	= 0.75f;
    			
	public	SimpleTouchPad		touchPad;				
	public	GameObject			levelPoints;	
	public	Text				mapEndText;		

	/// <summary>
	/// When false, the search runs only if some CameraInvisible point is already on screen at
	/// start.
	/// </summary>
	public	bool				moveIfInvisible;


	Camera 	camera;

	/// <summary>
	/// The x found by the search; FixedUpdate never scrolls left of it.
	/// </summary>
	float 	leftPosition;			

	int		maxUnlockedLevel;		
	int		currLevel;				


	/// <summary>
	/// Set only when currLevel is above firstVisibleMaxLevel, and used only in that case.
	/// </summary>
	float	rightCurrPoint;			
	bool	endCameraSet;			

	GameManager					GM;
							

	float smooth 				= 10.0f;
	float threshold 			= 0.5f;	
	/// <summary>
	/// The right limit is taken from at least this level's point, even when fewer levels are
	/// unlocked.
	/// </summary>
	int	 firstVisibleMaxLevel 	= 10;	
	float rightMaxPoint 		= 16.0f;
	float maxEndDelta 			= 0.5f;


	void Awake ()
	{
		GM = GameManager.Instance;
	}



	void Start () 
	{
		camera 			= Camera.main;
		currLevel 		= GM.currLevel;
		mapEndText.enabled 	= false;

		maxUnlockedLevel = GM.maxUnlockedLevel;

		GetRightMaxCoordinates ();

		PositionCamera();
	
	}


	/// <summary>
	/// Children of levelPoints are indexed by level minus one. For example, maxUnlockedLevel 14
	/// picks child 13, while 6 falls back to child 9.
	/// </summary>
	void	GetRightMaxCoordinates()
	{
		GameObject levelPoint = null;

		if (maxUnlockedLevel > firstVisibleMaxLevel) 
		{
			levelPoint = levelPoints.transform.GetChild (maxUnlockedLevel - 1).gameObject;
		}
		else
		{
			levelPoint = levelPoints.transform.GetChild (firstVisibleMaxLevel - 1).gameObject;
		}

		rightMaxPoint = GetRightX (levelPoint);


		if (currLevel > firstVisibleMaxLevel) 
		{
			levelPoint = levelPoints.transform.GetChild (currLevel - 1).gameObject;

			rightCurrPoint = GetRightX (levelPoint);

		}

	}



	/// <summary>
	/// Subtracts twice the camera's orthographicSize and adds a multiple of the renderer width: 8
	/// after the map end, 2.5 before. For example, x 40, size 5 and width 1 give 40 - 10 + 2.5 =
	/// 32.5.
	/// </summary>
	float	GetRightX(GameObject obj)
	{
		if( GM.mapEndReached ) 
		{
			return obj.transform.position.x - 2.0f * camera.orthographicSize + 8.0f * obj.GetComponent<Renderer>().bounds.size.x;
		}
		else 
		{
			return obj.transform.position.x - 2.0f * camera.orthographicSize + 2.5f * obj.GetComponent<Renderer>().bounds.size.x;
		}

	}





	void	PositionCamera()
	{
		Vector3	[]	invisiblePoints	=	InvisiblePoints();		


		if (invisiblePoints.Length == 0)			
		{
			return;
		}


		if (!moveIfInvisible) 						
		{
			if (!AreVisible (invisiblePoints))		
			{
				return;
			}
		}



		// Each pass moves right while any point is visible and left otherwise, in local space,
		// with a step that shrinks by distanceMultiplier. The camera therefore settles near the x
		// where the points just leave the screen.
		float distance = baseDistance;

		for (int i = 0; i < iterations; i++)
		{
			if (AreVisible (invisiblePoints))
			{
				MoveRight (distance);
			}
			else
			{
				MoveLeft (distance);
			}

			distance *= distanceMultiplier;
		}


		// Stored before the jump to the current level, so the left limit stays the search result.
		leftPosition = transform.position.x;


		if (currLevel > firstVisibleMaxLevel) 
		{
			transform.position = new Vector3 (rightCurrPoint, transform.position.y, transform.position.z);
		}


		if (GM.mapEndReached) 
		{
			if (Mathf.Abs (transform.position.x - rightMaxPoint) <= maxEndDelta) 
			{
				if (!mapEndText.enabled) 
				{
					mapEndText.enabled = true;
				}
			}
		}


	}



	Vector3 []	InvisiblePoints()
	{
		// Returns an empty array when no object carries the tag.
		GameObject[] objs 	= GameObject.FindGameObjectsWithTag("CameraInvisible");


		Vector3[] points	 = new Vector3[objs.Length];

		for (int i = 0; i < objs.Length; i++)
		{
			points[i] = objs[i].transform.position;
		}

		return points;
	}



	/// <summary>
	/// Returns true as soon as any point projects inside the screen rectangle. A point at screen y
	/// exactly 0 counts as outside.
	/// </summary>
	bool	AreVisible(Vector3 [] points)			
	{

		for (int i = 0; i < points.Length; i++)
		{
			Vector3 screenPoint = camera.WorldToScreenPoint (points [i]);

			if (screenPoint.x >= 0 && screenPoint.x < Screen.width && screenPoint.y > 0 && screenPoint.y < Screen.height)
			{ 
				return true;
			}
		}

		return false;
	}



	void MoveForward (float distance)
	{
		Move (distance);
	}



	void MoveBackward (float distance)
	{
		Move (-distance);
	}



	void Move (float distance)
	{
		transform.Translate (Vector3.forward * distance, Space.Self);
	}



	void MoveLeft (float distance)
	{
		MoveSide (distance);	
	}



	void MoveRight (float distance)
	{
		MoveSide (-distance);	
	}



	void MoveSide (float distance)
	{
		transform.Translate (Vector3.left * distance, Space.Self);
	}




	void FixedUpdate()				
	{
		float moveHorizontal 	= 0.0f;


		// Touch x is negated, and values below threshold are ignored. Each step lerps toward a
		// target at most moveHorizontal away, clamped to the limits, by smooth * Time.deltaTime.
		moveHorizontal	= -touchPad.GetDirection().x;


		if (Mathf.Abs (moveHorizontal) < threshold) 
		{
			return;
		}


		if (moveHorizontal > 0) 
		{
			if (transform.position.x == rightMaxPoint) 
			{
				return;
			}

			transform.position = Vector3.Lerp (transform.position, new Vector3 (Mathf.Min(rightMaxPoint, transform.position.x + moveHorizontal), transform.position.y, transform.position.z), smooth * Time.deltaTime);

			if (GM.mapEndReached) 
			{
				if (Mathf.Abs (transform.position.x - rightMaxPoint) <= maxEndDelta) 
				{
					if (!mapEndText.enabled) 
					{
						mapEndText.enabled = true;
					}
				}
			}
		}
		else if (moveHorizontal < 0)			
		{
			if (transform.position.x <= leftPosition) return;

			transform.position = Vector3.Lerp (transform.position, new Vector3 (Mathf.Max(leftPosition, transform.position.x + moveHorizontal), transform.position.y, transform.position.z), smooth * Time.deltaTime);

			if ( GM.mapEndReached) 
			{
				// Hides the end text again once the camera is more than maxEndDelta from the right
				// limit.
				if (Mathf.Abs (transform.position.x - rightMaxPoint) > maxEndDelta) 
				{
					if (mapEndText.enabled) 
					{
						mapEndText.enabled = false;
					}
				}
			}
		}
	}
}
