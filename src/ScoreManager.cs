/*
 * Shows the localized score label plus the score in this object's Text, fires a score animation
 * when the score is positive, and turns on up to three star objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{

	[HideInInspector] 
	public int score;
	[HideInInspector] 
	public bool star1, star2, star3;
    
    public GameObject firstStar, secondStar, thirdStar;

    private Text scoreText;
    private HashIDs hash;
    private Animator anim;

	private string scoreTextString;

	void Awake()
	{

		//Setting up the references.		
		scoreText = GetComponent<Text>();
		anim = GetComponent <Animator> ();
	

		hash = GameObject.FindGameObjectWithTag ("GameController").GetComponent<HashIDs> ();
	}


	void Start()
	{
		// The label is loaded in Start, so a setCurrentScore call made earlier shows only the
		// number, because a null string concatenates as empty.
		scoreTextString = GameManager.I18N [Messages.SCORE].ToString ();	
		setCurrentScore ();
	}		

	/// <summary>
	/// Only 1, 2 and 3 have an effect; any other number is ignored.
	/// </summary>
	public void EnableStar(int num) {
		if (num == 1) {
			firstStar.SetActive (true);
			star1 = true;
		}
		else if(num == 2) {
			secondStar.SetActive (true);
			star2 = true;
		}
		else if(num == 3) {
			thirdStar.SetActive (true);
			star3 = true;
		}
	}

	public void setCurrentScore(){
		scoreText.text = scoreTextString + score;

		//если очки большие 0 и анимация заиграла типо очки плюсь плюсь плюсь
		if(score > 0)			
			anim.SetTrigger(hash.scoreTrigger);
	}
}
