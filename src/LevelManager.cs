/*
 * Writes the localized level label followed by the level number into the Text component on this
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	public int level;


	private Text levelText;
	private string levelString;

	void Awake()
	{

		//Setting up the references.		
		levelText = GetComponent<Text>();		

		levelString = GameManager.I18N [Messages.LEVEL].ToString ();
	}

	public void SetCurrentLevel(){

		levelText.text = levelString + level;
	}
}
