/*
 * Serializable position kept as three separate float coordinates.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint {
	public float posX;
	public float posY;
	public float posZ;
}
