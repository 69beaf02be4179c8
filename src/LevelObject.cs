/*
 * Serializable record of one placed object: its name, hierarchy path, position, rotation, uniform
 * and per-axis scale, id and waypoints.
 */
using UnityEngine;


[System.Serializable]
public class LevelObject{
    public string name;
    public string hierPath;
    public float posX;
    public float posY;
    public float posZ;
    public string rotationName;
    public float rotX;
    public float rotY;
    public float rotZ;
    public float scale;
    public float scaleX;
    public float scaleY;
    public float scaleZ;
    public int id;
	public Waypoint[] waypoints;
}
