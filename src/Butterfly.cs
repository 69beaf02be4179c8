/*
 * Moves a butterfly by physics velocity inside a rectangle bounded by the positions of four tagged
 * walls, bouncing off its edges and picking a new random velocity every few seconds. Update steers
 * the velocity and FixedUpdate applies it to the Rigidbody, turning the model to face opposite its
 * motion. Touching anything but the player or another butterfly either flags a reversal or pauses
 * it idle for a random time, after which it moves again with a reversal flagged.
 */
using System;
using UnityEngine;

public class Butterfly : MonoBehaviour
{
	public bool withPlayer = true;
    public float maxIdleSeconds;
    public float velocityMultiplier;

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
    private float minZ;
    private float maxZ;

    /// <summary>
    /// Edge margins: being within 0.1 of an x wall or 0.7 of a z wall counts as touching it.
    /// </summary>
    private float minDiffX = 0.1f;
    private float minDiffZ = 0.7f;


    private bool changeDirection;

    private bool triggered;

    private HashIDs hash;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();

		if (withPlayer) {
			player = GameObject.FindGameObjectWithTag ("Player");
		}
        maxZ = GameObject.FindGameObjectWithTag ("WallUp").transform.position.z;
        minZ = GameObject.FindGameObjectWithTag ("WallDown").transform.position.z;
        minX = GameObject.FindGameObjectWithTag ("WallLeft").transform.position.x;
        maxX = GameObject.FindGameObjectWithTag ("WallRight").transform.position.x;

        anim = GetComponent <Animator>();

		hash = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIDs> ();
    }

    void Start()
    {
        isMoving = true;
        SetVelocity();
    }

    void Update()
    {
        if (!isMoving)
        {
            // Idle time is measured with wall-clock DateTime rather than Time.deltaTime.
            if ((DateTime.Now - startIdleTime).TotalSeconds > idleWaitTime) {
                isMoving = true;

                anim.SetBool(hash.idleBool, false);
                changeDirection = true;
            }
            return;
        }

        if (changeDirection)
        {
            // The reversal waits until the butterfly is clear of every margin, so the edge checks
            // below do not flip it straight back.
            if (!(Mathf.Abs(transform.position.x - maxX) <= minDiffX) &&
                !(Mathf.Abs(transform.position.x - minX) <= minDiffX) &&
			    !(Mathf.Abs(transform.position.z - maxZ) <= minDiffZ) &&
				!(Mathf.Abs(transform.position.z - minZ) <= minDiffZ))
            {
                velocity.x *= -1;
                velocity.z *= -1;
                changeDirection = false;
            }
        }

        // An axis flips only when at a margin and still heading outward, so a butterfly already
        // moving back inward keeps going.
        if (((Mathf.Abs(transform.position.x - maxX) <= minDiffX) && velocity.x > 0) ||
            ((Mathf.Abs(transform.position.x - minX) <= minDiffX) && velocity.x < 0))
            velocity.x *= -1;

        if (((Mathf.Abs(transform.position.z - maxZ) <= minDiffZ) && velocity.z > 0) ||
            ((Mathf.Abs(transform.position.z - minZ) <= minDiffZ) && velocity.z < 0))
            velocity.z *= -1;

        if (curTime < switchInterval)
        {
            curTime += Time.deltaTime;
        }
        else
        {
            SetVelocity();
            // The interval drifts by up to one second at each switch; if it drops below 1 it
            // resets to between 1 and 2. Example: 1.3 minus 0.6 gives 0.7, replaced by 1 plus a
            // new random value.
            if (UnityEngine.Random.value > 0.5)
                switchInterval += UnityEngine.Random.value;
            else
                switchInterval -= UnityEngine.Random.value;

            if (switchInterval < 1)
                switchInterval = 1 + UnityEngine.Random.value;

            curTime = 0;
        }


    }

    void SetVelocity()
    {
        // Each axis goes positive or negative with magnitude up to velocityMultiplier, avoiding a
        // direction whose wall is within the margin; if the coin picks negative while at the min
        // wall, that axis keeps its old value.
        if (UnityEngine.Random.value > 0.5 && Mathf.Abs(transform.position.x - maxX) > minDiffX)
        {
            velocity.x = velocityMultiplier * UnityEngine.Random.value;
        }
        else if (Mathf.Abs(transform.position.x - minX) > minDiffX)
        {
            velocity.x = -velocityMultiplier * UnityEngine.Random.value;
        }

        if (UnityEngine.Random.value > 0.5 && Mathf.Abs(transform.position.z - maxZ) > minDiffZ)
        {
            velocity.z = velocityMultiplier * UnityEngine.Random.value;
        }
        else if (Mathf.Abs(transform.position.z - minZ) > minDiffZ)
        {
            velocity.z = -velocityMultiplier * UnityEngine.Random.value;
        }
    }
    void FixedUpdate()
    {
        if (!isMoving)
        {
            rigid.velocity = Vector3.zero;
        }
        else
        {
            rigid.velocity = velocity;

            transform.forward = -velocity;
        }

    }

    void OnTriggerEnter(Collider other)
    {
        // When withPlayer is false player stays null, so the player is handled like any other
        // obstacle.
        if (other.gameObject != player && other.gameObject.tag != "Butterfly" && !triggered)
        {
            triggered = true;

            // Even odds: above 50 schedules a reversal, otherwise it idles for 1 to maxIdleSeconds
            // + 1 seconds, for example 1 to 5 with maxIdleSeconds 4.
            if (UnityEngine.Random.Range(0f, 100f) > 50)
            {
                changeDirection = true;
                triggered = false;
            }
            else
            {
                triggered = false;

                isMoving = false;

                anim.SetBool(hash.idleBool, true);

                startIdleTime = DateTime.Now;
                idleWaitTime = UnityEngine.Random.value * maxIdleSeconds + 1;
            }


        }
    }
}
