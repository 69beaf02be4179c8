/*
 * Attaching this component adds no behaviour, as its Start method is empty.
 */
using UnityEngine;

public class ComicsAnimationOptimized : MonoBehaviour {

	void Start () {
	}

}
