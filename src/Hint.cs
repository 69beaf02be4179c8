/*
 * Shows a localized hint through CameraFly the first time the player enters this trigger;
 * messageID selects the I18N text in Start, and showed blocks any repeat.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hint : MonoBehaviour 
{
	public int messageID;
	
	private CameraFly camFly;
	private GameObject player;
	private string text;
	private bool showed;
	
	void Awake ()
	{
		camFly = Camera.main.GetComponent<CameraFly>();
		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	void Start ()
	{
		text = GameManager.I18N[messageID].ToString();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject != player || showed)
		{
			return;
		}
		
		StartCoroutine(camFly.ShowHint(text,0f));
		showed = true;
	}
}
