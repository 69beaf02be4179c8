/*
 * Deals damage when this fist touches the player during the hit window BearAttack opens through
 * strikePhase, playing one of two random hit sounds and calling PlayerController.HitByBear with
 * power, hitPoints and the bear's right axis x and z, negated when leftOrRightHand is false.
 */
using System;
using UnityEngine;

public class BearStrike : MonoBehaviour
{

    public AudioClip sound1;
    public AudioClip sound2;

    public float hitPoints = 20f;
    public float power = 500f;
    public bool leftOrRightHand;
    public bool strikePhase;

    GameObject player;
    private PlayerController playerControl;
    Transform bear;

    private AudioSource audio;
    private bool triggered;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerControl = player.GetComponent<PlayerController>();

        strikePhase = false;

        // Nine parent steps lead from the fin bone back to the bear root named in BearAttack's
        // lookup path.
        bear = transform.parent.parent.parent.parent.parent.parent.parent.parent.parent;

        audio = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other)
    {
        // If the entering collider is the player...
        if (other.gameObject == player && strikePhase && !triggered)
        {
            triggered = true;

            float r = UnityEngine.Random.Range(0f, 100f);

            if (r < 50)
                audio.clip = sound1;
            else
                audio.clip = sound2;

            audio.Play();

            // ... the player should take damage.            
            if(leftOrRightHand)
                playerControl.HitByBear(power, hitPoints, bear.right.x, bear.right.z);
            else
                playerControl.HitByBear(power, hitPoints, -bear.right.x, -bear.right.z);

            triggered = false;
        }
    }
}
