using UnityEngine;

public class ObjectFadeOut : MonoBehaviour {

	public float opacityStep = 0.5f; // How much decrement on each update the opacity of the object.
	public bool hasColor; // If the material has a Color field we have to enter on it.

	private bool disappear; // If the object is disappearing.
	private double opacity = 1; // The opacity of the object.
	private Color c; // To setup the Color field depending how the material of each object.
	private Renderer[] renders; // List of the renders of the object.
	private int alphaID; // Variable to store the alpha field of the shader.

	/* Called before the Start(). */
	void Awake(){
		renders = gameObject.GetComponentsInChildren<Renderer> ();
		// Looked up once. When hasColor is false, the shader must expose _Alpha.
		alphaID = Shader.PropertyToID ("_Alpha");
	}

	public void FadeOut(){
		disappear = true;
	}

	/* Managing of the fade out. */
	void Update ()
	{
		if (!disappear)
		{
			return;
		}
		// When the fade out reaches full transparency, stop changing it.
		if (opacity < 0)
	    {
            return;
		}

		// The transparency depends on the time of the game.
		if (Time.time > 3)
		{
			for(int i = 0; i < renders.Length; i++){
				setObjectTransparency(renders[i], (float)opacity);
			}
			// With step 0.5 the fade takes about 2s from 1 to below 0. The last alpha written is
			// the last value at or above 0, possibly just above it.
			opacity -= opacityStep * Time.deltaTime;

		}

	}

	/*
	 * Assigns the opacity of the model to opacity.
	 * Sets the alpha value of the shader unless the material has color.
     */
	private void setObjectTransparency(Renderer obj, float opacity)
	{
		if (hasColor)
		{
			// hasColor picks the colour's alpha; otherwise the _Alpha shader float is set.
			c = obj.material.color;
			obj.material.color = new Color (c.r, c.g, c.b, opacity);
		}
		else
		{
			obj.material.SetFloat(alphaID, opacity);
		}
	}
}
