/*
 * Binds the settings screen's sliders and toggles to GameManager. Start sets the volume sliders'
 * range and values, then turns on the toggle matching the stored input type. The left and right
 * placement toggles are disabled for gyro and touch, and set from the stored position only for
 * joystick and buttons. The toggle handlers ignore their argument, read the toggle's own isOn, and
 * write to GameManager only when it is on, so switching a toggle off writes nothing. On devices
 * without a gyroscope, the gyro toggle is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour 
{
	public	Slider	 	musicSlider;				
	public	Slider	 	sfxSlider		;			
	public	Toggle		touchToggle		;			
	public	Toggle		buttonsToggle	;			
	public	Toggle		gyroToggle		;			
	public	Toggle		joystickToggle	;			
	public	Toggle		rightToggle		;			
	public	Toggle		leftToggle		;


	GameManager	GM;


	void Awake ()
	{
		GM = GameManager.Instance;	
	}



	void Start () 
	{
		musicSlider.minValue = Constants.MIN_VOLUME;
		musicSlider.maxValue = Constants.MAX_VOLUME;

		sfxSlider.minValue = Constants.MIN_VOLUME;
		sfxSlider.maxValue = Constants.MAX_VOLUME;


		musicSlider.value = GM.GetMusicVolume();
		sfxSlider.value = GM.GetSfxVolume();


		// The input type is read again for each comparison. A value matching none of them leaves
		// every toggle as it is in the scene.
		if (GM.GetInputType () == Constants.INPUT_TYPE_GYRO) 
		{
			gyroToggle.isOn = true;
			touchToggle.isOn = false;
			buttonsToggle.isOn = false;
			joystickToggle.isOn = false;

			Utilz.EnableToggle (leftToggle, false);
			Utilz.EnableToggle (rightToggle, false);
		}
		else if (GM.GetInputType () == Constants.INPUT_TYPE_TOUCH) 
		{
			gyroToggle.isOn = false;
			touchToggle.isOn = true;
			buttonsToggle.isOn = false;
			joystickToggle.isOn = false;

			Utilz.EnableToggle (leftToggle, false);
			Utilz.EnableToggle (rightToggle, false);
		}
		else if (GM.GetInputType () == Constants.INPUT_TYPE_JOYSTICK) 
		{
			gyroToggle.isOn = false;
			touchToggle.isOn = false;
			joystickToggle.isOn = true;
			buttonsToggle.isOn = false;
		}
		else if (GM.GetInputType () == Constants.INPUT_TYPE_BUTTONS)
		{
			gyroToggle.isOn = false;
			touchToggle.isOn = false;
			joystickToggle.isOn = false;
			buttonsToggle.isOn = true;
		}


		// For gyro and touch, the placement toggles keep their scene state.
		if (GM.GetInputPosition () == Constants.INPUT_POS_RIGHT) 
		{
			if (GM.GetInputType () == Constants.INPUT_TYPE_JOYSTICK || GM.GetInputType () == Constants.INPUT_TYPE_BUTTONS) 
			{
				rightToggle.isOn = true;
				leftToggle.isOn = false;
			}
		}
		else if (GM.GetInputPosition () == Constants.INPUT_POS_LEFT) 
		{
			if (GM.GetInputType () == Constants.INPUT_TYPE_JOYSTICK || GM.GetInputType () == Constants.INPUT_TYPE_BUTTONS) 
			{
				rightToggle.isOn = false;
				leftToggle.isOn = true;
			}
		}


		if (!SystemInfo.supportsGyroscope)	
		{
			Utilz.EnableToggle (gyroToggle, false);
		}

	}


	/// <summary>
	/// The slider value is passed through; Start limits it to the MIN_VOLUME to MAX_VOLUME range.
	/// </summary>
	public	void	SetMusicVol(float vol)
	{
		if (GM != null)	
		{
			GM.SetMusicVolume (vol);	
		}
	}



	public	void	SetSfxVol(float vol)
	{
		if (GM != null)		
		{
			GM.SetSfxVolume (vol);	
		}
	}



	public	void EnableSound(bool val)
	{
		GM.SetSoundEnabled (val);
	}



	/// <summary>
	/// Touch and gyro have no placement choice, so both side toggles are disabled.
	/// </summary>
	public	void ToggleTouch(bool val)
	{
		if (touchToggle.isOn) 
		{
			GM.SetInputType (Constants.INPUT_TYPE_TOUCH);

			Utilz.EnableToggle (leftToggle, false);
			Utilz.EnableToggle (rightToggle, false);
		}
	}



	public	void ToggleGyro(bool val)
	{
		if (gyroToggle.isOn) 
		{
			GM.SetInputType (Constants.INPUT_TYPE_GYRO);

			Utilz.EnableToggle (leftToggle, false);
			Utilz.EnableToggle (rightToggle, false);
		}
	}



	/// <summary>
	/// Joystick and buttons re-enable the side toggles. The current type is logged whether or not
	/// the toggle is on.
	/// </summary>
	public	void ToggleJoystick(bool val)
	{
		if (joystickToggle.isOn) 
		{
			GM.SetInputType (Constants.INPUT_TYPE_JOYSTICK);

			Utilz.EnableToggle (leftToggle, true);
			Utilz.EnableToggle (rightToggle, true);
		}
		Debug.Log ("ToggleJoystick - GM.GetInputType () = " + GM.GetInputType ());
	}



	public	void ToggleButtons(bool val)
	{
		if (buttonsToggle.isOn) 
		{
			GM.SetInputType (Constants.INPUT_TYPE_BUTTONS);

			Utilz.EnableToggle (leftToggle, true);
			Utilz.EnableToggle (rightToggle, true);
		}

		Debug.Log ("ToggleButtons - GM.GetInputType () = " + GM.GetInputType ());
	}



	/// <summary>
	/// Only the toggle that is on writes the position; the one turning off does nothing.
	/// </summary>
	public	void ToggleRight(bool val)
	{
		if (rightToggle.isOn) 
		{
			GM.SetInputPosition (Constants.INPUT_POS_RIGHT);
		}
	}



	public	void ToggleLeft(bool val)
	{
		if (leftToggle.isOn) 
		{
			GM.SetInputPosition (Constants.INPUT_POS_LEFT);
		}
	}
}
