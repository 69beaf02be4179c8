/*
 * Scatters up to maxObjects copies of a prefab at random X/Z points inside set bounds, each with a
 * random yaw and a uniform random scale, under a parent looked up by path in Start, which must run
 * before PlaceObjects. For each copy, PlaceObjects casts a 15-unit ray from height 7 above it
 * toward it and, until the hit is tagged Floor, moves it to a new random X/Z, for at most maxTries
 * tries.
 */
using UnityEngine;

public class PlaceRandomObjects : MonoBehaviour {

    public Transform prefab;
    public int maxObjects;

    public float y;
    public float minX;
    public float maxX;
    public float minZ;
    public float maxZ;
    public float rotX;
    public float rotZ;
    public float scaleMin;
    public float scaleMax;

    public string objectsPath;
    public string rotationName;

    private float height = 7f;
    private int maxTries = 30;
    private Vector3 virtCamPos;
    private Transform parent;
    private Vector3[] verts;
    private Mesh mesh;

    // Use this for initialization
    void Start()
    {
        parent = GameObject.Find(objectsPath).transform;
    }

    //========================
    //MAIN
    //========================

    public void PlaceObjects()
    {
		Transform obj = null;
		bool correct = false;
        RaycastHit hit;
        float x, z;
		int placedCount = 0;
        for (int i = 0; i < this.maxObjects; i++)
        {
			obj = InstantiateObject(prefab, parent);
			correct = false;
			// A ray that hits nothing leaves the position unchanged, so later tries repeat the
			// same test; copies that never hit floor stay in the scene and are simply not counted.
			for (int j = 0; j < maxTries; j++)
			{
				virtCamPos = new Vector3(obj.position.x, height, obj.position.z);
				if (Physics.Raycast(virtCamPos, obj.position - virtCamPos, out hit, 15f))
				{
					if (hit.transform.gameObject.tag == "Floor")
					{
						correct = true;
					}
					else
					{
						x = Random.Range(minX, maxX);
						z = Random.Range(minZ, maxZ);
						obj.position = new Vector3(x, obj.position.y, z);
					}
				}
				if (correct)
				{
					placedCount++;
					break;
				}
			}
 		}
		Debug.Log("OBJECTS PLACED: " + placedCount);
    }

    //========================
    //Instantiating
    //========================

    private bool RotationNameExists(string name)
    {
        // Self or an empty name means the whole instance is rotated; any other name picks a child
        // transform to rotate instead.
        if(name == "self" || name == string.Empty)
        {
            return false;
        }
        return true;
    }

    private Transform InstantiateObject(Transform objectToInstantiate, Transform parentObject)
    {
        float x = Random.Range(minX, maxX);
        float z = Random.Range(minZ, maxZ);
        float scale = Random.Range(scaleMin, scaleMax);
        float randomRot = Random.Range(0f, 359f);
        Transform instantiated = null;
        Transform rotatee;
        if(!RotationNameExists(rotationName))
        {
            instantiated = Instantiate(objectToInstantiate, new Vector3(x, y, z), Quaternion.Euler(rotX, randomRot, rotZ));
        }
        else
        {
            instantiated = Instantiate(objectToInstantiate, new Vector3(x, y, z), Quaternion.Euler(0, 0, 0));
            rotatee = instantiated.Find(rotationName);
            rotatee.localRotation = Quaternion.Euler(rotX, randomRot, rotZ);
        }
        // Scale is applied only when a parent exists, and after parenting, so it is relative to
        // that parent.
        if (instantiated && parentObject)
        {
            instantiated.parent = parentObject.transform;
            instantiated.localScale = new Vector3(scale, scale, scale);
        }
        return instantiated;
    }
}
