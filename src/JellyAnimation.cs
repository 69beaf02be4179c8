using UnityEngine;
using System.Collections;

public class JellyAnimation : MonoBehaviour {

    public float interval; // Time for change the position of the bezier points.
    public float changeRange; // Range of the random displacement of the Bezier points.
    public bool topStable; // If we want the top point fixed the object.
	public bool sharedStable; // If we want the vertices that share coordinates fixed the object.
	public bool sharedMulti; // If we want to fix all the points or only the points repeated more than twice.

    private Mesh mesh; // Mesh of the object.
    private Vector3[] verts; // Vertices to work with in runtime.
    private Vector3[] vertsInitial; // Initial vertices set to not loose them.
    private Vector3[] vertsStart; // Points from we start the movement.
    private Vector3[] newVerts; // Final points for the movement.
    private Hashtable stableVertices; // HashTable with the index of the vertices that have to be stable.
    private float nextTime; // Time where we have to change the Bezier points.
    private float startTime; // Reference time of the initial change.
    private float timeSpan; // Time of the movement.
    private float maxZ; // Max value in Z of all the object's vertices.
    private Vector2 point; // Variable with the value of the random displacement.
    private bool change = true; // Variable to decide wich movement is doing the Jelly.
    private bool first = true;
    /// <summary>
    /// Both progress and timeSpan are scaled by 1000, so the factor cancels in their ratio.
    /// </summary>
    private static float MILLISECONDS = 1000f;

	/* Called before the Start. */
	void Awake(){
		
		mesh = GetComponent<MeshFilter> ().mesh;
		stableVertices = new Hashtable ();
	}
	
	/* Sets the initial values and find the stable vertices. */
	void Start () {

        verts = mesh.vertices;
        // Each read of mesh.vertices returns a separate array, so verts, vertsInitial and newVerts
        // can change independently.
        vertsInitial = mesh.vertices;
		newVerts = mesh.vertices;
		vertsStart = new Vector3[vertsInitial.Length];

        // Time calculation.
        timeSpan = interval * MILLISECONDS;
        nextTime = Time.time;
		
		// Calculate the stable vertices
		FindTopAndShared ();
	}

    /* Find the vertices that have the same coordinates wich others or if we have to fix.
     * It is necessary that all the vertices that share coordinates are consecutive in the Mesh.
     */
	private void FindTopAndShared(){
		
        // Compares every pair of vertices, O(n²), but runs only once in Start.
        for (int i =0; i < verts.Length; i++)
        {
            // We find the maximum height of the model, so we can find the top vertices after.
            if (verts[i].z > maxZ)
            {
                maxZ = verts[i].z;
            }

            int sharedCount = 1; // To know if are all consecutives in the Mesh.
            // For each not repeated vertex, we check if there are other vertices in the same position to fix them.
            for (int j = 0; j < verts.Length; j++)
            {
                if (i != j)
                {
                    // Unity's Vector3 == tolerates tiny differences, so near-identical positions
                    // count as shared. Without sharedMulti, any vertex with a match is fixed
                    // together with that match.
                    if (!sharedMulti && verts[i] == verts[j] && !stableVertices.ContainsKey(i))
                    {
                        if (!stableVertices.ContainsKey(j))
                        {
                            stableVertices.Add(j, verts[j]);
                        }
                        if (!stableVertices.ContainsKey(i))
                        {
                            stableVertices.Add(i, verts[i]);
                        }
                    }
                    else if (sharedMulti && verts[i] == verts[j])
                    {
                        // sharedCount starts at 1 for vertex i itself, so marking begins at its
                        // second match. A position used by three vertices fixes all three; a
                        // position used by only two fixes none.
                        sharedCount++;
                        if (sharedCount > 2)
                        {
                            if (!stableVertices.ContainsKey(j))
                            {
                                stableVertices.Add(j, verts[j]);
                            }
                            if (!stableVertices.ContainsKey(i))
                            {
                                stableVertices.Add(i, verts[i]);
                            }
                        }
                    }
                }
            }
        }
	}

    /* Check if we have to change the Bezier points or we have to do a smooth movement. */
    void Update()
    {
        // nextTime starts at the time of Start, so new targets are picked on the first frame.
        // Adding interval keeps a fixed schedule instead of drifting with frame time.
        if (Time.time >= nextTime)
        {
            startTime = Time.time;
            CalculateNewVerts();

            nextTime += interval;
        }
        else if (!first)
        {
            // first blocks interpolation until the first targets exist.
            ApplyVerts();
        }
    }

    /* Apply the movement. */
    private void ApplyVerts()
    {
        // Percentage of actual progress.
        float progress = (Time.time - startTime)*MILLISECONDS;

        for (int i = 0, len = verts.Length; i < len; i++)
        {
            // Change only the not fixed vertices.
            if ((topStable && verts[i].z >= maxZ) || (sharedStable && stableVertices.ContainsKey(i)))
            {
                continue;
            }
            // Linear step from start to target: with a 2s interval, 0.5s in gives 500/2000 = 0.25
            // of the way.
            verts[i] = vertsStart[i] + (newVerts[i] - vertsStart[i]) * progress / timeSpan;
        }
        mesh.vertices = verts;

        // Normals and bounds are rebuilt every frame so lighting and culling follow the moved
        // vertices.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
    }

    /* New Bezier points. */
    private void CalculateNewVerts()
    {
        if (first)
        {
            first = false;
        }

        for (int i = 0, len = verts.Length; i < len; i++)
        {
            // The first movement is closing and the next one is opening.
            // The real points are the points from wich we start and the end of the movement.
            // The Bezier points are Random in a range defined by the changeRange field.
            if (change)
            {
                point = Random.insideUnitCircle * changeRange;
                newVerts[i] = vertsInitial[i] + new Vector3(point.x, point.y, 0f);
                vertsStart[i] = vertsInitial[i];
            }
            else
            {
                newVerts[i] = vertsInitial[i];
                // The return starts from where the vertices currently are, not from the previous
                // target.
                vertsStart[i] = verts[i];
            }
        }
        change = !change;
    }

}
