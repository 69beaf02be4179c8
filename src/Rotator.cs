using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float rotationX;
    public float rotationY;
    public float rotationZ;
    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes the fields degrees per second, whatever the frame rate.
        transform.Rotate(new Vector3(rotationX, rotationY, rotationZ) * Time.deltaTime); //rotation per second
    }
}
