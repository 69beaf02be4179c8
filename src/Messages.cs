/*
 * Numbers every localized text. ComicsController passes LOADING to GameManager.I18N to fetch its
 * caption, so each number must line up with an entry there.
 */
using UnityEngine;

public class Messages
{
	/// <summary>
	/// The ids run from 1 to 49 with no gaps or repeats, and 0 is not used.
	/// </summary>
	public const int GAME_NAME = 1;
	
	public const int SETTINGS = 2;
	public const int MUSIC_VOLUME = 3;
	public const int EFFECTS_VOLUME = 4;
	public const int LANGUAGE = 5;
	public const int CONTROL_TYPE = 6;
	public const int TOUCHPAD = 7;
	public const int JOYSTICK = 8;
	public const int GYROSCOPE = 9;

	public const int CREDITS = 10;
	public const int QUIT = 11;
	
	public const int PAUSED = 12;
	public const int CONTINUE = 13;
	public const int RESTART = 14;
	public const int EXIT = 15;
	
	public const int LEVEL = 16;
	public const int GAME_OVER = 17;
	
	public const int LEFT = 18;
	public const int RIGHT = 19;
	public const int BUTTONS = 20;
	
	public const int BEARS = 21;
	public const int JUMP = 22;
	public const int WOLF = 23;
	public const int THORNS = 24;
	public const int SWIM = 25;
	public const int FOODS = 26;
	
	public const int RATE = 27;
	public const int LOADING = 28;
	public const int PROGR_DESC = 29;
	public const int ART_DESC = 30;
	public const int MUSIC = 31;
	public const int MUSIC_NAME = 32;
	public const int SOUND_FX = 33;
	public const int SOUND_NAME = 34;
	public const int TO_BE = 35;
	
	public const int LOST= 36;
	public const int LVL_FAILED= 37;
	public const int VICTORY= 38;
	public const int SCORE= 39;
	public const int CHOOSE_CONTROL= 40;
	public const int MAGIC_DEFENCE= 41;
	public const int NO_INTERNET= 42;
	public const int SKIPPED= 43;
	public const int FAILED= 44;
	public const int SAFE= 45;
	public const int ADS= 46;
	public const int SHARE_MSG= 47;
	public const int MAGIC_WATER= 48;
	public const int MAGIC_MAP= 49;
}
