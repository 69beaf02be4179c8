using UnityEngine;
using System.Collections;

/*
 * This animation consists in the comics similar to the boards of a supereoric manga. 
 * It tells the story of the protagonist before starting to play.
 */
public class ComicsAnimation : MonoBehaviour {

	public GameObject plan1, plan2, plan3, plan4, plan5, plan6, plan7, plan8, darkPlane, plan9; // Each plan of the Comics animator
	private Animator anim; // Reference to the comics animator
	private HashIDs hash; // Reference to the Hashes

	private ComicsController control; // The controller wich tells the level to load when the Comics End
	private float plan1FadeDelay; // Variable to wich we set the delay of the fading of the first plan.
	private bool fading; // If the scene is fading.

	/* Called before the Start() */
	void Awake () {
		anim = GetComponent <Animator>();
		// Both lookups need an object tagged GameController carrying ComicsController and HashIDs.
		// Without one, Awake throws a NullReferenceException.
		control = GameObject.FindGameObjectWithTag("GameController").GetComponent <ComicsController>();

		hash = GameObject.FindGameObjectWithTag("GameController").GetComponent <HashIDs>();
	}

	/* Managing of the events of the scene. */
	void Start() {
		// First Plan disable, next Scene and plan2 enable.
		StartCoroutine ( PlanFadeOut(9f, plan1) );
		// Every delay counts from Start, not from the step before, so the times read as one
		// absolute timeline. Moving a panel means editing every later time that should follow it.
		StartCoroutine ( DisablePlan(10f, plan1) );
		StartCoroutine ( NextScene(10f, hash.plan2Trigger) );
		// Each plan is enabled no later than the one before it is disabled (plan3 on at 14s, plan2
		// off at 15s), so the screen never goes empty between panels.
		StartCoroutine ( EnablePlan(14f, plan3) );

		// Second Plan disable, next Scene and plan3 enable.
		StartCoroutine ( PlanFadeOut(14f, plan2) );
		StartCoroutine ( DisablePlan(15f, plan2) );
		StartCoroutine ( NextScene(15f, hash.plan3Trigger) );
		StartCoroutine ( EnablePlan(20f, plan4) );

		// Third Plan disable, next Scene and plan4 enable.
		StartCoroutine ( DisablePlan (20f, plan3) );
		StartCoroutine ( NextScene(20f, hash.plan4Trigger) );
		StartCoroutine ( EnablePlan(24f, plan5) );

		// Fourth Plan disable, next Scene and plan5 enable.
		StartCoroutine ( DisablePlan (24f, plan4) );
		StartCoroutine ( NextScene(24f, hash.plan5Trigger) );
		StartCoroutine ( EnablePlan(25f, plan6) );

		// Fifth Plan disable, next Scene and plan6 enable.
		StartCoroutine ( DisablePlan (25f, plan5) );
		StartCoroutine ( NextScene(25f, hash.plan6Trigger) );
		StartCoroutine ( EnablePlan(27f, plan7) );

		// Sixth Plan disable, next Scene and plan7 enable.
		StartCoroutine ( DisablePlan (27f, plan6) );
		StartCoroutine ( NextScene(27f, hash.plan7Trigger) );
		StartCoroutine ( EnablePlan(31f, plan8) );

		// Seventh Plan disable, next Scene and plan8 enable.
		StartCoroutine ( DisablePlan (31f, plan7) );
		StartCoroutine ( NextScene(31f, hash.plan8Trigger) );
		// plan8 starts fading at 35.4s, which gives it 1.6s before it is disabled at 37s.
		StartCoroutine ( PlanFadeOut(35.4f, plan8) );
        StartCoroutine ( EnablePlan(37f, plan9) );

		// Eighth Plan disable, next Scene and plan9 enable.
		StartCoroutine ( DisablePlan (37f, plan8) );
		// darkPlane is only faded and is never disabled here.
		StartCoroutine ( PlanFadeOut(37f, darkPlane) );
		StartCoroutine ( NextScene(37f, hash.plan9Trigger) );
		
		// Ninth Plan disable and Load Level.
		StartCoroutine ( DisablePlan (46f, plan9) );
		// The level loads one second after the last panel is disabled at 46s.
		StartCoroutine ( LoadLevel(47f) );
    }

	/* Activates the plan passed as parameter after its delay time. */
	IEnumerator EnablePlan(float delayTime, GameObject plan) {
		yield return new WaitForSeconds(delayTime);
		plan.SetActive(true);
	}

	/* Disables the plan passed as parameter after its delay time. */
	IEnumerator DisablePlan(float delayTime, GameObject plan) {
		yield return new WaitForSeconds(delayTime);
		plan.SetActive(false);
	}

	/* Start the fading of the plan. */
	IEnumerator PlanFadeOut(float delayTime, GameObject plan) {
		// The ObjectFadeOut component is looked up when the step is scheduled, not when the delay
		// ends.
		ObjectFadeOut planFadeOut = plan.GetComponent<ObjectFadeOut>();
		yield return new WaitForSeconds(delayTime);
		planFadeOut.FadeOut();
	}

	/* Loads the next Scene, its Trigger is passed as parameter. */
	IEnumerator NextScene(float delayTime, int trigger) {
		yield return new WaitForSeconds(delayTime);
		anim.SetTrigger(trigger);
	}

	/* Tells the Controller to load the next level. */
	IEnumerator LoadLevel (float delayTime) {
		yield return new WaitForSeconds(delayTime);
		control.LoadLevel ();
	}

}
