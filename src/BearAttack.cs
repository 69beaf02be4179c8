/*
 * Makes a bear swing at the player when the player enters its trigger while the bear is in its
 * walking animation state. It stops the NavMeshAgent, picks a left or right strike from the way it
 * faces, opens the hit window on that fist's BearStrike after a short delay, and plays a random
 * growl. Once the strike and idle clips have played, it resumes walking and resets both fists. The
 * triggered flag shared by OnTriggerEnter and WalkAfterHit blocks a second attack until that
 * reset.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class BearAttack : MonoBehaviour
{

    public AnimationClip strikeClip;
    public AnimationClip idle2Clip;
    public AudioClip arrgh1;
    public AudioClip arrgh2;
    public AudioClip arrgh3;
    public AudioClip confused1;
    public AudioClip confused2;
    /// <summary>
    /// Minimum forward component along x or z for a strike branch to match; for a level bear with a
    /// unit forward the larger of |x| and |z| is at least 0.707, so one branch always matches.
    /// </summary>
    private float facingThreshold = 0.6f;

    GameObject player;
    private PlayerController playerControl;
    private Animator anim;
    NavMeshAgent nav;
    BearStrike leftFistStrike;
    BearStrike rightFistStrike;

    private AudioSource audio;

    const float strikeDelay = 0.3f;

    private bool triggered;

    private HashIDs hash;

    void Awake()
    {
		hash = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIDs> ();

        player = GameObject.FindGameObjectWithTag("Player");

        playerControl = player.GetComponent<PlayerController>();

        anim = GetComponent <Animator>();
        nav = GetComponent<NavMeshAgent>();

        // Both paths must match the rig hierarchy exactly; BearStrike climbs the same nine levels
        // back up to find this bear.
        leftFistStrike = transform.Find("CTRL_bear_root/Bn_bear_root/Bn_bear_spine/Bn_bear_chest/Bn_bear_L_clavicle/Bn_bear_L_shoulder/Bn_bear_L_ellbow/Bn_bear_L_wrist/Bn_bear_L_fin2").gameObject.GetComponent<BearStrike>();
        rightFistStrike = transform.Find("CTRL_bear_root/Bn_bear_root/Bn_bear_spine/Bn_bear_chest/Bn_bear_R_clavicle/Bn_bear_R_shoulder/Bn_bear_R_ellbow/Bn_bear_R_wrist/Bn_bear_R_fin2").gameObject.GetComponent<BearStrike>();

        audio = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other)
    {
        AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
        bool walking = stateInfo.shortNameHash==hash.walkingState;

        if (other.gameObject == player && walking && !playerControl.isDead() && !triggered)
        {
            triggered = true;

            nav.Stop();

            anim.SetBool(hash.walkingState , false);

            // Facing +z or +x uses the right fist and facing -z or -x the left; the unused fist is
            // switched off at once while the used one waits strikeDelay. Example: forward (0.8, 0,
            // 0.6) takes the first branch because z 0.6 reaches the threshold.
            if (transform.forward.z >= facingThreshold){
                anim.SetTrigger(hash.strikeRightTrigger);
                StartCoroutine(SetHandStrike(strikeDelay, false));
                leftFistStrike.strikePhase = false;
            }
            else if (transform.forward.x >= facingThreshold){
                anim.SetTrigger(hash.strikeRightTrigger);
                StartCoroutine(SetHandStrike(strikeDelay, false));
                leftFistStrike.strikePhase = false;
            }
            else if(transform.forward.z <= -facingThreshold) {
                anim.SetTrigger(hash.strikeLeftTrigger);
                StartCoroutine(SetHandStrike(strikeDelay, true));
                rightFistStrike.strikePhase = false;
            }
            else if (transform.forward.x <= -facingThreshold){
                anim.SetTrigger(hash.strikeLeftTrigger);
                StartCoroutine(SetHandStrike(strikeDelay, true));
                rightFistStrike.strikePhase = false;
            }

            float r = UnityEngine.Random.Range(0f, 100f);

            // Splits 0 to 100 into roughly equal thirds: below 33 plays arrgh1, above 66 plays
            // arrgh2, otherwise arrgh3.
            if (r < 33) 
                audio.clip = arrgh1;
            else if (r > 66)
                audio.clip = arrgh2;
            else 
                audio.clip = arrgh3;

            audio.Play();

            StartCoroutine (WalkAfterHit ((strikeClip.length + idle2Clip.length) ));
        }
        else
        {
            // Any other entry, including the player touching the bear again mid-attack, closes
            // both fists' hit windows.
            leftFistStrike.strikePhase = false;
            rightFistStrike.strikePhase = false;
        }
    }

    IEnumerator SetHandStrike(float delayTime, bool leftOrRight) {
        yield return new WaitForSeconds(delayTime);
        if(leftOrRight)
        {
            leftFistStrike.strikePhase = true;
        }
        else{
            rightFistStrike.strikePhase = true;
        }
    }

    /// <summary>
    /// Chooses the clip at once but plays it only after the delay.
    /// </summary>
    IEnumerator ConfusedSound(float delayTime) {

        float r = UnityEngine.Random.Range(0f, 100f);
        if (r < 50) {
            audio.clip = confused1;
        }
        else {
            audio.clip = confused2;
        }

        yield return new WaitForSeconds(delayTime);
        audio.Play();
    }

    /// <summary>
    /// Clearing triggered last re-arms the attack only after movement and fists are reset.
    /// </summary>
    IEnumerator WalkAfterHit(float delayTime) {

        yield return new WaitForSeconds(delayTime);
        anim.SetBool(hash.walkingState, true);
        nav.Resume();

        leftFistStrike.strikePhase = false;
        rightFistStrike.strikePhase = false;

        triggered = false;
    }
}
