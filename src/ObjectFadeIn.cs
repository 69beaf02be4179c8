using UnityEngine;

public class ObjectFadeIn : MonoBehaviour {

	public float opacityStep = 0.5f; // How much increment on each update the opacity of the object.
	
	private bool appear; // If the object is appearing.
	private double opacity; // The opacity of the object.
	private Renderer[] renders; // List of the renders of the object.
	
	/* Called before the Start(). */
	void Awake(){
		// Renderers are collected once, so children added later are not faded.
		renders = gameObject.GetComponentsInChildren<Renderer> ();
	}
	
	/* Set the opacity of all the renderers to 0. */
	void Start(){
		for(int i = 0; i < renders.Length; i++){
			// material gives each renderer its own instance, so other objects sharing the material
			// keep their alpha.
			setObjectTransparency(renders[i], 0);
		}
	}
	
	/* Managing of the fade in. */
	void Update ()
	{
		if (!appear)
		{
			return;
		}
		// When the fade in reaches its full opacity, stop changing it.
		if (opacity > 1)
		{
            return;
		}
		
		// The transparency depends on the time of the game, it is a reverse behavior of the fade out.
		if (Time.time > 3)
		{
			for(int i = 0; i < renders.Length; i++){
				setObjectTransparency(renders[i], (float)opacity);
			}
			// Alpha is written before the increment, so the last value written can be just under
			// 1. With step 0.5 the fade takes about 2s.
			opacity += opacityStep * Time.deltaTime;
			
		}
		
	}
	
	/* Raise the appear flag. */
	public void FadeIn(){
		appear = true;
	}
	
	/* Assigns the opacity to the alpha of the material's color. */
	private void setObjectTransparency(Renderer obj, float opacity)
	{
		Color col = obj.material.color;
		obj.material.color = new Color(col.r, col.g, col.b, opacity);
	}
}
