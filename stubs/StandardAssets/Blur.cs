// Stand-in for Standard Assets' Blur image effect (UnityStandardAssets.ImageEffects): a camera
// component the scripts switch on and off; the stand-in engine renders nothing, so it blurs nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class Blur : MonoBehaviour {
	}
}
