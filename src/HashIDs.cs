/*
 * Converts Animator state and parameter names into the integer ids that Animator methods accept,
 * once, in Awake. Other scripts read the results from this component on the GameController-tagged
 * object, as ComicsController fetches it. The fields are hidden from the Inspector, and Awake
 * overwrites any stored value anyway.
 */
using UnityEngine;

public class HashIDs : MonoBehaviour {

	// Store all the hashes in public variables
	[HideInInspector] public int idle2State;
	[HideInInspector] public int tumbleState;
	
	/// <summary>
	/// This hashes the same string as idle2State, so the two ints are equal. A state and a
	/// parameter may share a name.
	/// </summary>
	[HideInInspector] public int idle2Trigger;
	[HideInInspector] public int rollingBool;
	[HideInInspector] public int damageTrigger;
	
	[HideInInspector] public int fadeInTrigger;
	[HideInInspector] public int fadeOutTrigger;
	[HideInInspector] public int fadeInState;
	[HideInInspector] public int fadeOutState;
	[HideInInspector] public int settingsOutTrigger;
	[HideInInspector] public int visibleBool;
	
	[HideInInspector] public int treeAppearState;
	[HideInInspector] public int idleBool;
	
	[HideInInspector] public int scoreTrigger;
	[HideInInspector] public int selectedBool;
	[HideInInspector] public int panelOutTrigger;
	
	[HideInInspector] public int hitTrigger;
	/// <summary>
	/// deathBool and deathState both hash "Death" and hold the same value.
	/// </summary>
	[HideInInspector] public int deathBool;
	[HideInInspector] public int deathState;
	[HideInInspector] public int swimmingTrigger;
	[HideInInspector] public int victoryTrigger;
	[HideInInspector] public int strikeLeftTrigger;
	[HideInInspector] public int strikeRightTrigger;
	[HideInInspector] public int walkingState;
	
	/// <summary>
	/// The series starts at Plan2; no Plan1 hash exists.
	/// </summary>
	[HideInInspector] public int plan2Trigger;
	[HideInInspector] public int plan3Trigger;
	[HideInInspector] public int plan4Trigger;
	[HideInInspector] public int plan5Trigger;
	[HideInInspector] public int plan6Trigger;
	[HideInInspector] public int plan7Trigger;
	[HideInInspector] public int plan8Trigger;
	[HideInInspector] public int plan9Trigger;
	
	[HideInInspector] public int Star1stTrigger;
	[HideInInspector] public int Star2ndTrigger;
	[HideInInspector] public int Star3rdTrigger;
	
	[HideInInspector] public int shadowTrigger;
	
	[HideInInspector] public int biteTrigger;
	
	[HideInInspector] public int magicDefenceTrigger;
	[HideInInspector] public int magicWaterTrigger;
	[HideInInspector] public int magicMapTrigger;
	[HideInInspector] public int magicPanelOutTrigger;

	[HideInInspector] public int mapOutTrigger;

	/// <summary>
	/// Filling the fields in Awake means they are set before any Start method runs. A script that
	/// reads them from its own Awake depends on script execution order and may still see 0.
	/// </summary>
	void Awake()
	{
		// Generate hashes based on the identifiers provided
		idle2State = Animator.StringToHash("Idle2");
		tumbleState = Animator.StringToHash("Tumble");
		
		idle2Trigger = Animator.StringToHash("Idle2");
		rollingBool = Animator.StringToHash("Rolling");	
		damageTrigger = Animator.StringToHash("Damage");
		
		fadeInTrigger =  Animator.StringToHash("FadeIn");
		fadeOutTrigger = Animator.StringToHash("FadeOut");
		fadeInState = Animator.StringToHash("FadeInImage");
		fadeOutState = 	Animator.StringToHash("FadeOutImage");
		settingsOutTrigger = Animator.StringToHash("SettingsOut");
		visibleBool = Animator.StringToHash("Visible");
		
		treeAppearState = Animator.StringToHash("TreeAppear");
		idleBool = Animator.StringToHash("Idle");
		
		scoreTrigger = Animator.StringToHash("Score");
		selectedBool = Animator.StringToHash("Selected");
		panelOutTrigger = Animator.StringToHash("PanelOut");
		
		hitTrigger = Animator.StringToHash("Hit");
		deathBool = Animator.StringToHash("Death");
		deathState = Animator.StringToHash("Death");
		swimmingTrigger = Animator.StringToHash("Swimming");
		victoryTrigger = Animator.StringToHash("Victory");
		// Each string must match the Animator's name exactly, including case and the underscore in
		// Strike_Left. A mismatched string still produces an id, but no state or parameter answers
		// to it.
		strikeLeftTrigger = Animator.StringToHash("Strike_Left");
		strikeRightTrigger = Animator.StringToHash("Strike_Right");
		walkingState = Animator.StringToHash("Walking");
		
		plan2Trigger = Animator.StringToHash("Plan2");
		plan3Trigger = Animator.StringToHash("Plan3");
		plan4Trigger = Animator.StringToHash("Plan4");
		plan5Trigger = Animator.StringToHash("Plan5");
		plan6Trigger = Animator.StringToHash("Plan6");
		plan7Trigger = Animator.StringToHash("Plan7");
		plan8Trigger = Animator.StringToHash("Plan8");
		plan9Trigger = Animator.StringToHash("Plan9");
		
		Star1stTrigger = Animator.StringToHash("Star1st");
		Star2ndTrigger = Animator.StringToHash("Star2nd");
		Star3rdTrigger = Animator.StringToHash("Star3rd");
		shadowTrigger = Animator.StringToHash("Shadow");
		
		biteTrigger = Animator.StringToHash("Bite");
		
		magicDefenceTrigger = Animator.StringToHash("MagicDefence");
		magicWaterTrigger = Animator.StringToHash("MagicWater");
		magicMapTrigger = Animator.StringToHash("MagicMap");
		magicPanelOutTrigger = Animator.StringToHash("MagicPanelOut");
		
		mapOutTrigger = Animator.StringToHash("MapOut");
	}
}
