/*
 * Removes a food item when the player enters its trigger, passing scorePoints and foodType to
 * PlayerController.EatFruit; childRenderer chooses whether the mesh is looked up on this object or
 * in its children.
 */
using System;
using UnityEngine;

public class FoodPickup : MonoBehaviour
{

	public int scorePoints;
	public bool childRenderer;
	public int foodType;

	GameObject player;
	MeshRenderer render;

	PlayerController playerCtrl;

	const float lifeTime = 2f;

	private bool triggered;

	void Awake(){

		if(!childRenderer)
			render = GetComponent<MeshRenderer> ();
		else
			render = GetComponentInChildren<MeshRenderer> ();

		player = GameObject.FindGameObjectWithTag ("Player");
		playerCtrl = player.GetComponent<PlayerController> ();
	}

	void OnTriggerEnter(Collider other)
	{
		// If the entering collider is the player...
		if(!triggered && other.gameObject == player)
		{
			// Set first so any further trigger event before the object is destroyed is ignored.
			triggered = true;

            playerCtrl.EatFruit(scorePoints, foodType);

			render.enabled = false;
			
			UnityEngine.Object.Destroy(gameObject);

		}	
	}
}
