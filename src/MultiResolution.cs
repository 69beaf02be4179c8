using UnityEngine;
//this script handles window based resizing
public class MultiResolution : MonoBehaviour {
    private Transform m_tranform;
    private float baseRatio;
    private float percentScale;
    private static float BASE_WIDTH = 1920f;
    private static float BASE_HEIGHT = 1080f;
	// Use this for initialization
	void Start () {
        m_tranform = transform;
        setScale();
	}
    //change sprite's scale being relative to the window size / base resolution set at topics
    void setScale()
    {
        // At 1280x1024 the width factor is 1280 / (1920/1080*1024) ≈ 0.70. Any 16:9 screen gives
        // 1, so only x changes.
        baseRatio = BASE_WIDTH / BASE_HEIGHT * Screen.height;//gets base ratio from the current height
        percentScale = Screen.width / baseRatio;//gets how much is the current width from base
        m_tranform.localScale = new Vector3(m_tranform.localScale.x * percentScale, m_tranform.localScale.y, m_tranform.localScale.z);
    }
}
