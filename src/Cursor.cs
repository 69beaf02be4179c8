/*
 * Component holding only a public level number.
 */
using UnityEngine;

public class Cursor : MonoBehaviour {
	public int level;
}
