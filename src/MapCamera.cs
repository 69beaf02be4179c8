/*
 * Fits a map camera to three wall colliders and lets the touch pad scroll it sideways between the
 * limits it finds. On enable, it raises the camera in deltaY steps until the bottom wall enters
 * the frustum. It then walks left and right in deltaX steps until each side wall enters, recording
 * minX and maxX. Each search is skipped on later enables once its flag is set. The camera then
 * jumps to the player's x clamped to those limits, and Update scrolls it with unscaled time, so it
 * moves even with Time.timeScale at 0.
 */
using UnityEngine;

public class MapCamera : MonoBehaviour 
{
	public	Collider 					wallDownCollider;
	public	Collider 					wallLeftCollider;
	public	Collider 					wallRightCollider;
	public	Camera 						mapCamera;
	public	float 						deltaY = 0.5f;
	public	float 						deltaX = 0.5f;
	public	int 						maxIterations = 500;					
	public	GameObject					player;
	public	SimpleTouchPad				touchPad;



	Plane[] 							planes;				
	private bool						yCalculated;
	private bool						leftXCalculated;
	private bool						rightXCalculated;
	float 								currY;
	float 								currX;
	float 								minX;
	float 								maxX;
	float 								moveHorizontal;
	private float 						threshold = 0.5f;
	private float 						smooth = 20.0f;									




	void Start () 
	{
		
	}



	void OnEnable()
	{
		CalcY ();
		CalcLeftX ();
		CalcRightX ();


		AdjustCameraPosition ();
	}



	/// <summary>
	/// If the wall is not found within maxIterations steps, the flag stays false. The search then
	/// repeats on the next enable from the raised height.
	/// </summary>
	void CalcY()
	{
		if (yCalculated) 
		{
			return;
		}

		currY = transform.position.y;

		for (int i = 0; i < maxIterations; i++)
		{
			planes = GeometryUtility.CalculateFrustumPlanes (mapCamera);

			if (GeometryUtility.TestPlanesAABB (planes, wallDownCollider.bounds))
			{
				yCalculated = true;
				break;
			} 
			else
			{
				currY += deltaY;

				transform.position = new Vector3 (transform.position.x, currY, transform.position.z);
			}
		}
	}



	/// <summary>
	/// If the wall is never found, minX keeps its previous value.
	/// </summary>
	void CalcLeftX()
	{
		if (leftXCalculated) 
		{
			return;
		}

		currX = transform.position.x;

		for (int i = 0; i < maxIterations; i++)
		{
			planes = GeometryUtility.CalculateFrustumPlanes (mapCamera);

			if (GeometryUtility.TestPlanesAABB (planes, wallLeftCollider.bounds))
			{
				leftXCalculated = true;

				minX = transform.position.x;

				break;
			} 
			else
			{
				currX -= deltaX;

				transform.position = new Vector3 (currX, transform.position.y, transform.position.z);
			}
		}
	}



	/// <summary>
	/// Starts from wherever CalcLeftX left the camera, so the walk right begins at the left limit.
	/// </summary>
	void CalcRightX()
	{
		if (rightXCalculated) 
		{
			return;
		}

		currX = transform.position.x;

		for (int i = 0; i < maxIterations; i++)
		{
			planes = GeometryUtility.CalculateFrustumPlanes (mapCamera);

			if (GeometryUtility.TestPlanesAABB (planes, wallRightCollider.bounds))
			{
				rightXCalculated = true;

				maxX = transform.position.x;

				break;
			} 
			else
			{
				currX += deltaX;

				transform.position = new Vector3 (currX, transform.position.y, transform.position.z);
			}
		}
	}



	/// <summary>
	/// Clamps the player's x into minX to maxX; the y and z of the camera are kept.
	/// </summary>
	void AdjustCameraPosition()
	{
		if (player.transform.position.x < minX) 
		{
			transform.position = new Vector3 (minX, transform.position.y, transform.position.z);
		}
		else if (player.transform.position.x > maxX) 
		{
			transform.position = new Vector3 (maxX, transform.position.y, transform.position.z);
		}
		else 
		{
			transform.position = new Vector3 (player.transform.position.x, transform.position.y, transform.position.z);
		}

	}



	void Update()					
	{
		moveHorizontal = 0.0f;


		// Input is negated and thresholded as in CameraController. Lerping uses
		// Time.unscaledDeltaTime, so a step of 20 times the frame time can overshoot toward the
		// target when frames are long.
		Vector2 direction 	= touchPad.GetDirection ();
		moveHorizontal		= -direction.x;


		if (Mathf.Abs (moveHorizontal) < threshold) 
		{
			return;
		}


		if (moveHorizontal > 0) 
		{
			if (transform.position.x >= maxX) 
			{
				return;
			}

			transform.position = Vector3.Lerp (transform.position, new Vector3 (Mathf.Min(maxX, transform.position.x + moveHorizontal), transform.position.y, transform.position.z), smooth * Time.unscaledDeltaTime);
		}
		else if (moveHorizontal < 0)					
		{
			if (transform.position.x <= minX) return;

			transform.position = Vector3.Lerp (transform.position, new Vector3 (Mathf.Max(minX, transform.position.x + moveHorizontal), transform.position.y, transform.position.z), smooth * Time.unscaledDeltaTime);
		}
	}
}
