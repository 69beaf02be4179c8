/*
 * Holds tag strings compared against GameObject tags. ComicsController finds HashIDs through
 * gameController, so each value must match a project tag exactly, including case.
 */
using UnityEngine;

public class Tags
{
	public const string CameraInvisible = "CameraInvisible";
	public const string Cursor = "Cursor";
	public const string VirtCursor = "VirtCursor";
	public const string FaceCamera = "FaceCamera";
	public const string gameController = "GameController";
	public const string magic = "Magic";
	public const string player = "Player";
	public const string wallDown = "WallDown";
	public const string wallUp = "WallUp";
	public const string wallLeft = "WallLeft";
	public const string wallRight = "WallRight";
	public const string butterFly = "Butterfly";
	public const string caption = "Caption";
	public const string Level = "Level";
	public const string ViewCam = "ViewCam";
}
