using UnityEngine;

/* This component moves the object continuously, in this game it has been used to make the main character dance while
   standing on the island. 
 */
public class SwayAnimation : MonoBehaviour {
	
    public float degreesPerSecond = 45.0f;
    public float maxRotationDegrees = 45.0f; // Maximum rotation possible.
    /// <summary>
    /// Lower bound of the random swing, so every swing is at least 0.5 degrees.
    /// </summary>
    private float minRotationDegrees = 0.5f; // Minimum Rotation for that the object seems to be dancing.
    public Vector3 pivot; // Point around which the object rotates.
    
    private Vector3 axis; // Axis which the object rotates.
    private int direction = 1; // The direction in which the object rotates.
    private float totalRotation; // Variable that stores the rotation done around the pivot.
    private float startRotation; // Initial angle of the object.
    private float targetRotation; // Angle where the object must reach to finish the rotation. 
    private int rotationSign; // For check the total rotation, if it is positive or negative.
    private bool backwards; // If the animation has to reverse the rotation.

    void Start () {
        // Rotates about world z through pivot, which RotateAround takes as a world position.
        axis = new Vector3(0f, 0f, 1f);
        startRotation = transform.rotation.eulerAngles.z;
        SetupRotation();
    }

    void Update () {
	    // Rotates while the rotation achieves the target rotation. (When we don't want to do the reverse animation)
        if ((!backwards && Mathf.Abs(totalRotation) < Mathf.Abs(targetRotation))
            // Rotates while we have not achieved the 0 degrees rotation. (When we want to do the reverse animation)
            || (backwards && ((totalRotation > 0 && rotationSign == +1) ||
                              (totalRotation < 0 && rotationSign == -1))))
	    {
		    Rotate();
	    }
	    else
	    {
		    // The phases alternate: out, back, out with a new random swing.
		    backwards = !backwards;

		    SetupRotation();
	    }
    }
    
    /*
     * Rotates the object around the pivot using the axis and with the degrees per second depending on the frame rate.
     * Updates the total rotation.
     */
    private void Rotate(){
	    // For example, 45°/s at 60 fps gives 0.75° per frame, so a phase can overshoot its end by
	    // up to one step.
	    float rotationAmount = direction * Time.deltaTime * degreesPerSecond;
	    
	    transform.RotateAround(pivot, axis, rotationAmount);

	    totalRotation += rotationAmount;
    }

	/*
	 * If the animation has to come back, set the initial conditions with the target rotation and the direction. 
	 * On each iteration chooses a random rotation between the the minimum and the maximum rotation degrees and 0 for
	 * totalRotation. 
	 * Sets the direction of the rotation randomly.
	 */
    private void SetupRotation(){
	    if (backwards)
	    {
		    targetRotation = startRotation;
		    // Reversing the direction makes the backward phase undo the forward swing.
		    direction *= -1;

		    if (totalRotation > 0)
		    {
                rotationSign = 1;
		    }
		    else
		    {
                rotationSign = -1;
		    }
	    }
	    else
	    {
		    targetRotation = Random.Range(minRotationDegrees, maxRotationDegrees);
		    // Reset only when a forward phase starts, so any overshoot past 0 from the backward
		    // phase is dropped.
		    totalRotation = 0f;

		    // Gives 0 to 99, so "> 50" flips the direction in 49 of 100 cases.
		    int chance = Random.Range(0, 100);
		    if (chance > 50)
		    {
			    direction *= -1;
		    }
	    }
    }

}
