using UnityEngine;
//this script handles window based resizing
public class MultiResolution : MonoBehaviour {
    private Transform m_transform;
    private float baseWidth;
    private float percentScale;
    private static float BASE_WIDTH = 1920f;
    private static float BASE_HEIGHT = 1080f;
	// Use this for initialization
	void Start () {
        m_transform = transform;
        setScale();
	}
    //change sprite's scale being relative to the window size / base resolution set at topics
    void setScale()
    {
        // At 1280x1024 the width factor is 1280 / (1920/1080*1024) ≈ 0.70. Any 16:9 screen gives
        // 1, so only x changes.
        baseWidth = BASE_WIDTH / BASE_HEIGHT * Screen.height;//gets the base width for the current height
        percentScale = Screen.width / baseWidth;//gets how much is the current width from base
        m_transform.localScale = new Vector3(m_transform.localScale.x * percentScale, m_transform.localScale.y, m_transform.localScale.z);
    }
}
