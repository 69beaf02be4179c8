/*
 * Runs the magic dialog UI. It picks the icon sprite for a magic type and shows or hides the
 * panel, its text, the message and the buttons. Button clicks are passed on to the
 * PlayerController of the object tagged "Player", which is looked up once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;


public class MagicPanel : MonoBehaviour {

	public GameObject magicPanel;
    public GameObject pauseButton;
    public Text magicPanelText;
    public Text message;
    public Button magicOKButton;
    public Button magicCancelButton;
    public Button magicResultButton;
	public Image panelImage;
    public Sprite defenceImage;
    public Sprite waterImage;
    public Sprite mapImage;

    /// <summary>
    /// Updated by ActivatePanel and otherwise only readable from outside.
    /// </summary>
    public MagicPlace.MagicType magicType;



    private GameObject player;
    private PlayerController playerCtrl;


	void Awake () {
		// There must be an object tagged "Player" in the scene, or the GetComponent call below
		// throws.
		player = GameObject.FindGameObjectWithTag ("Player");
        playerCtrl = player.GetComponent<PlayerController>();


    }

    void Start () {
	}

	/// <summary>
	/// For MagicType.none no branch matches, so the sprite shown before stays in place.
	/// </summary>
	public void SetPanelImage(MagicPlace.MagicType magicType){
        if (magicType == MagicPlace.MagicType.defence) {
            panelImage.overrideSprite = defenceImage;
        }else if(magicType == MagicPlace.MagicType.water) {
            panelImage.overrideSprite = waterImage;
        } else if (magicType == MagicPlace.MagicType.map) {
            panelImage.overrideSprite = mapImage;
        }
		
	}
    public void ActivateIcon(bool val) {
		panelImage.gameObject.SetActive(val);
    }

    /// <summary>
    /// The type is recorded even when the panel is being hidden.
    /// </summary>
    public void ActivatePanel(bool val, MagicPlace.MagicType mType) {
        magicType = mType;
        magicPanel.SetActive(val);
    }

    public void SetPanelText(string txt) {
        magicPanelText.text = txt;
    }

    public void ActivatePanelText(bool val) {
        magicPanelText.gameObject.SetActive(val);
    }

    public void SetMessage(string txt) {
        message.text = txt;
    }
    public void ActivateMessage(bool val) {
        message.gameObject.SetActive(val);
    }

    public void ActivateOkButton(bool val) {
        magicOKButton.gameObject.SetActive(val);
    }

    public void ActivateCancelButton(bool val) {
        magicCancelButton.gameObject.SetActive(val);
    }

    public void ActivateResultButton(bool val) {
        magicResultButton.gameObject.SetActive(val);
    }

    /// <summary>
    /// Closes the result window; this is separate from the OK and Cancel choices below.
    /// </summary>
    public void OKResultButton() {
        playerCtrl.CloseMagicResultWindow();
    }

    /// <summary>
    /// OK and Cancel both close the dialog, passing true for accept and false for decline.
    /// </summary>
    public void OKButton() {
        playerCtrl.CloseMagicDialog(true);
    }

    public void CancelButton() {
        playerCtrl.CloseMagicDialog(false);
    }

}
