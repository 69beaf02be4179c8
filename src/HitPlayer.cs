/*
 * Damages the player on contact and briefly pulses this object's scale as feedback. Awake finds
 * the Player-tagged object and its PlayerController, Start records the starting scale and that
 * scale times scaleUp, and OnTriggerEnter uses the triggered flag so only one hit counts until
 * BackToOriginal clears it 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

public class HitPlayer : MonoBehaviour {
    public float damage;
    public float scaleUp;
    public int hitPoints;
    float speed = 50f;

    GameObject player;
    PlayerController playerControl;
    Animator anim;
    Vector3 initialScale;
    Vector3 targetScale;
    bool goBack;

    bool triggered;

    void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerControl = player.GetComponent<PlayerController>();
        anim = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start () {
        initialScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        targetScale = new Vector3(transform.localScale.x * scaleUp, transform.localScale.y * scaleUp, transform.localScale.z * scaleUp);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == player)
        {
            if (!triggered)
            {
                triggered = true;
                // Vector3.Lerp clamps its factor to 0..1, so with speed 50 a frame of 0.02 s or
                // longer jumps fully to targetScale, while at 60 fps (factor about 0.83) it moves
                // most of the way.
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, targetScale, speed * Time.deltaTime);
                StartCoroutine(BackToOriginal(0.1f));
                playerControl.TakeDamage(damage, hitPoints);
            }

        }
    }

	void Update()
	{
	
	}

    IEnumerator BackToOriginal(float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        this.transform.localScale = Vector3.Lerp(this.transform.localScale, initialScale, speed * Time.deltaTime);
        triggered = false;
    }
}
