using UnityEngine;

public class PerlinNoiseAnimation : MonoBehaviour {

	public float interval; // Time between the new sample of Perlin Noise.
	private float nextTime; // Time of the next sample.
	public float power = 3f; // Gain level of the vertices
	public float scale = 1f; // Speed of the sample.
	private Vector2 v2SampleStart = new Vector2(0.0f, 0.0f); // Start point of the sample.

	void Start () {                                                 
	}

	/* Update the sample with a random point. */
	void Update () {
		if(Time.time >=nextTime){
			// A fresh random offset makes each sample an unrelated surface rather than a smooth
			// scroll.
			v2SampleStart = new Vector2(Random.Range(0f,100f), Random.Range(0f,100f));
			MakeSomeNoise();
			// nextTime starts at 0, so the first sample happens on the first frame.
			nextTime+= interval;
		}
	}
	
	/*
	 * Obtains all the vertices of the mesh and get the noise from each one calculated with the sample and the scale.
	 * Sets the mesh with the new vertices and recalculate the normals and bounds.
	 */
	private void MakeSomeNoise(){
		MeshFilter meshfilter = GetComponent<MeshFilter>();
		// Only y is overwritten and x and z stay as they were, so noise does not build up between
		// samples.
		Vector3[] verts = meshfilter.mesh.vertices; // Obtaining
		for(int i = 0; i < verts.Length; i++){
			float vertX = v2SampleStart.x + verts[i].x * scale;
			float vertZ = v2SampleStart.y + verts[i].z * scale;
			// PerlinNoise returns a value between 0f and 1f, we want a value between -0.5f and 0.5f, and gain this noise with power.
			verts[i].y = (Mathf.PerlinNoise(vertX, vertZ) - 0.5f) * power;
		}
		meshfilter.mesh.vertices = verts;
		meshfilter.mesh.RecalculateBounds();
		meshfilter.mesh.RecalculateNormals();
	}
}
