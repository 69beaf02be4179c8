/*
 * Runs the controls chooser on level 1: Start hides the main UI behind the blurred selection
 * panel, applies touch input if its toggle is on, and disables the gyro toggle on devices without
 * a gyroscope. Each toggle handler sets the GameManager input type only when its own toggle is on,
 * so a toggle turning off changes nothing. OKButton saves PlayerPrefs, restores the main UI and
 * calls camFly.ShowTarget.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class InitControls : MonoBehaviour {

    public Toggle touchToggle;
    public Toggle joystickToggle;
    public Toggle buttonsToggle;
    public Toggle gyroToggle;

    public GameObject initControlsPanel;
    public GameObject player;
    public GameObject mainUI;
    public GameObject pauseButton;

    private GameManager GM;
    private PlayerController playerController;
    private Blur mainCameraBlur;
    private CameraFly camFly;

    void Awake()
    {
        GM = GameManager.Instance;
        playerController = player.GetComponent<PlayerController>();
        mainCameraBlur = Camera.main.GetComponent<Blur>();
        camFly = Camera.main.GetComponent<CameraFly>();
    }

    // Use this for initialization
    void Start ()
    {
        if (GM.currLevel == 1)
        {
            enableUI(false);
            // Other levels only clear this flag and skip the chooser entirely.
            playerController.firstLevel = true;
            ToggleTouch(true);

            // if device does not support gyro, disable the toggle
            if (!SystemInfo.supportsGyroscope)
                Utilz.EnableToggle(gyroToggle, false);
        }
        else
            playerController.firstLevel = false;

    }
	
	
    public void ToggleTouch(bool val)
    {
        if (touchToggle.isOn)
            GM.SetInputType(Constants.INPUT_TYPE_TOUCH);
    }

    public void ToggleJoystick(bool val)
    {
        if (joystickToggle.isOn)
            GM.SetInputType(Constants.INPUT_TYPE_JOYSTICK);
    }

    public void ToggleButtons(bool val)
    {
        if (buttonsToggle.isOn)
            GM.SetInputType(Constants.INPUT_TYPE_BUTTONS);
    }
    public void ToggleGyro(bool val)
    {
        if (gyroToggle.isOn)
            GM.SetInputType(Constants.INPUT_TYPE_GYRO);
    }
    public void OKButton()
    {
        PlayerPrefs.Save();
        enableUI(true);
        camFly.ShowTarget();
    }

    /// <summary>
    /// True shows the main UI and pause button and turns off the panel, blur and face-camera mode;
    /// false does the reverse.
    /// </summary>
    private void enableUI(bool val)
    {
        initControlsPanel.SetActive(!val);
        mainCameraBlur.enabled = !val;
        mainUI.SetActive(val);
        pauseButton.SetActive(val);
        playerController.EnableFaceCamera(!val);
    }
}
