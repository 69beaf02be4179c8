/*
 * Moves this object inside a rectangle whose edges are read from four wall-tagged objects at
 * Awake. Update keeps a shared velocity vector. It flips a component when the object is near an
 * edge and moving toward it, and re-randomizes the vector every switchInterval seconds.
 * FixedUpdate hands that velocity to the Rigidbody and turns the object to face it. Entering any
 * trigger other than the player or another butterfly stops it in an idle animation for a random
 * time. After that it moves again, with its velocity reversed once it is clear of every edge.
 */
using UnityEngine;
using System;

public class ButterflyMap : MonoBehaviour {
	public float maxIdleSeconds;
	public float velocityMultiplier;
	public bool withPlayer = true;

	private Vector3 velocity;
	private float switchInterval = 3f;
	private float curTime;
	private Rigidbody rigid;
	private GameObject player;
	private Animator anim;
	private DateTime startIdleTime;
	private float idleWaitTime;
	private bool isMoving;
	private float minX;
	private float maxX;
	private float minY;
	private float maxY;
	/// <summary>
	/// Distance from an edge within which the object counts as touching it; Y uses a wider margin
	/// than X.
	/// </summary>
	private float minDiffX = 0.1f;
	private float minDiffY = 0.7f;
	private bool changeDirection;
	private HashIDs hash;

	void Awake () {
		rigid = GetComponent<Rigidbody> ();
		if (withPlayer) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}

		maxY = GameObject.FindGameObjectWithTag ("WallUp").transform.position.y;
		minY = GameObject.FindGameObjectWithTag ("WallDown").transform.position.y;
		minX = GameObject.FindGameObjectWithTag ("WallLeft").transform.position.x;
		maxX = GameObject.FindGameObjectWithTag ("WallRight").transform.position.x;

		anim = GetComponent<Animator> ();
		hash = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIDs> ();
	}

	// Use this for initialization
	void Start () {
		isMoving = true;
		SetVelocity ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!isMoving) {
			// Idle time is measured with the system clock, so it runs on regardless of
			// Time.timeScale.
			if ((DateTime.Now - startIdleTime).TotalSeconds > idleWaitTime) {
				isMoving = true;
				anim.SetBool (hash.idleBool, false);
				changeDirection = true;
			}
			return;
		}

		// After idling, the reversal waits until the object is farther than the margins from all
		// four edges, then flips both components once and clears the flag.
		if (changeDirection) {
			if (Mathf.Abs (transform.position.x - maxX) > minDiffX
				&& Mathf.Abs (transform.position.x - minX) > minDiffX
				&& Mathf.Abs (transform.position.y - maxY) > minDiffY
				&& Mathf.Abs (transform.position.y - minY) > minDiffY) {
				velocity.x = velocity.x * -1;
				velocity.y = velocity.y * -1;
				changeDirection = false;
			}
		}

		// A component is flipped only while moving toward the near edge, so on the next frame,
		// still inside the margin but moving away, it is not flipped back.
		if ((Mathf.Abs (transform.position.x - maxX) <= minDiffX && velocity.x > 0)
			|| (Mathf.Abs (transform.position.x - minX) <= minDiffX && velocity.x < 0)) {
			velocity.x = velocity.x * -1;
		}

		if ((Mathf.Abs (transform.position.y - maxY) <= minDiffY && velocity.y > 0)
			|| (Mathf.Abs (transform.position.y - minY) <= minDiffY && velocity.y < 0)) {
			velocity.y = velocity.y * -1;
		}

		if (curTime < switchInterval) {
			curTime += Time.deltaTime;
		} else {
			SetVelocity();
			// Each switch, the interval drifts by up to one second either way; e.g. 3 minus 0.7
			// gives 2.3, while a result of 0.6 is replaced by 1 plus a fresh random value, so it
			// never stays below 1.
			if (UnityEngine.Random.value > 0.5) {
				switchInterval += UnityEngine.Random.value;
			} else {
				switchInterval -= UnityEngine.Random.value;
			}
			
			if (switchInterval < 1) {
				switchInterval = 1f + UnityEngine.Random.value;
			}
			curTime = 0;
		}
	}

	/// <summary>
	/// Each axis has an even chance of trying the positive direction (falling back to negative at
	/// the max edge) or only the negative one; if the chosen direction is blocked, the old
	/// component is kept. Speeds range from 0 to velocityMultiplier, e.g. 2 times 0.25 gives 0.5.
	/// </summary>
	private void SetVelocity () {
		if (UnityEngine.Random.value > 0.5) {
			if (Mathf.Abs (transform.position.x - maxX) > minDiffX) {
				velocity.x = velocityMultiplier * UnityEngine.Random.value;
			} else if (Mathf.Abs (transform.position.x - minX) > minDiffX) {
				velocity.x = -velocityMultiplier * UnityEngine.Random.value;
			}
		} else
		{
			if (Mathf.Abs (transform.position.x - minX) > minDiffX) {
				velocity.x = -velocityMultiplier * UnityEngine.Random.value;
			}
		}		

		if (UnityEngine.Random.value > 0.5) {
			if (Mathf.Abs (transform.position.y - maxY) > minDiffY) {
				velocity.y = velocityMultiplier * UnityEngine.Random.value;
			} else if (Mathf.Abs (transform.position.y - minY) > minDiffY) {
				velocity.y = -velocityMultiplier * UnityEngine.Random.value;
			}
		} else {
			if (Mathf.Abs (transform.position.y - minY) > minDiffY) {
				velocity.y = -velocityMultiplier * UnityEngine.Random.value;
			}
		}	
	}

	void FixedUpdate () {
		if (!isMoving) {
			rigid.velocity = Vector3.zero;
		} else {
			rigid.velocity = velocity;
			// Pointing local minus X along the motion sets the facing; the X Euler angle is then
			// overwritten with a fixed value, keeping the resulting Y and Z.
			transform.right = -velocity;
			transform.rotation = Quaternion.Euler(270, transform.eulerAngles.y, transform.eulerAngles.z); 
		}
	}

	void OnTriggerEnter (Collider other) {
		if (other.gameObject == player || other.gameObject.tag == "Butterfly") {
			return;
		}
		isMoving = false;
		anim.SetBool (hash.idleBool, true);
		startIdleTime = DateTime.Now;
		// Idle lasts from 1 to maxIdleSeconds + 1 seconds; e.g. maxIdleSeconds 4 and a random 0.5
		// give 3.
		idleWaitTime = UnityEngine.Random.value * maxIdleSeconds + 1f;
	}
}
