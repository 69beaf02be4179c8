/*
 * Acts as a trigger zone that grants a magic power to the player. When the player enters, the zone
 * registers itself on PlayerController. If NoAds is true, it grants the shield, water protection
 * or map at once; otherwise it opens the dialog and sets dialogOpen so that later entries are
 * ignored. ActivateEffect switches the visual effect, the collider and the sound together.
 * DeactivateCollider turns the trigger off and a coroutine turns it back on after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicPlace : MonoBehaviour {

    /// <summary>
    /// none is the first member, so it is the default value of a MagicType field.
    /// </summary>
    public enum MagicType { none, defence,water, map }
    public GameObject magicEffect;
    public MagicType magicType;

	private GameObject player;
	private PlayerController playerCtrl;
    /// <summary>
    /// Set when the dialog opens; nothing in this class clears it.
    /// </summary>
    public bool dialogOpen;
    private CapsuleCollider col;
    private AudioSource audio;
    private bool soundEnabled;


    // Use this for initialization
    void Awake () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerCtrl = player.GetComponent<PlayerController> ();
        col = GetComponent<CapsuleCollider>();
        audio = GetComponent<AudioSource>();

    }

	void Start () {
	}

    /// <summary>
    /// Does nothing if the AudioSource is already enabled. Sound starts only if the zone's collider
    /// is active.
    /// </summary>
    public void EnableSound() {
        if (!audio.enabled) {
            audio.enabled = true;
            if (!audio.isPlaying && col.enabled) {
                audio.Play();
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // Collisions from anything other than the player are ignored.
        if (other.gameObject != player) return;
        if (dialogOpen) return;
        // Lets the player controller know which zone to act on once the dialog returns.
        playerCtrl.magicPlace = GetComponent<MagicPlace>();
        if (playerCtrl.NoAds()){
            if(magicType == MagicType.defence) {
                playerCtrl.GiveShield();
            }else if(magicType == MagicType.water) {
                playerCtrl.GiveWaterProtection();
            }
            else if (magicType == MagicType.map) {
                playerCtrl.GiveMap();
            }
        }
        else{
            dialogOpen = true;
            playerCtrl.MagicDialog(magicType);
        }
    }


    void OnTriggerExit(Collider other) {
        if (other.gameObject != player) return;
    }

    public void ActivateEffect(bool val){
		magicEffect.SetActive (val);
        // The collider follows the effect, so a hidden zone cannot be triggered.
        col.enabled = val;
        if (val) {
            if (!audio.isPlaying) {
                audio.Play();
            }
        }
        else {
            if (audio.isPlaying) {
                audio.Stop();
            }
        }
	}

	public void DeactivateCollider(float deactiveTime){
        col.enabled = false;
		StartCoroutine(ActivateCollider(deactiveTime));
	}

	/// <summary>
	/// After the delay the collider is enabled again, whatever its state was set to in the
	/// meantime.
	/// </summary>
	IEnumerator ActivateCollider(float delay){
		yield return new WaitForSeconds(delay);
		col.enabled = true;
	}
}
