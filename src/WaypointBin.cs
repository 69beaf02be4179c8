/*
 * Position as three public float coordinates, like Waypoint but without the Serializable
 * attribute.
 */
using UnityEngine;
using System.Xml.Serialization;

public class WaypointBin {

	public float posX;
	public float posY;
	public float posZ;

}
