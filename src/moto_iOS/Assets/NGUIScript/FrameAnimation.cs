/*
 * Cycles the attached UISprite through three sprite names in order, switching roughly every third
 * of a second.
 */
using UnityEngine;

public class FrameAnimation : MonoBehaviour {

    int m_nIndex;
    float m_nTime;
    public string[] animationName = new string[3];
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        m_nTime += Time.deltaTime;
        if (m_nTime > 0.33f)
        {
            transform.GetComponent<UISprite>().spriteName = animationName[m_nIndex];
            m_nIndex++;
            if (m_nIndex >= 3)
            {
                m_nIndex = 0;
            }
            // Resetting to zero drops any overshoot past 0.33 seconds, so each sprite stays up
            // slightly longer than that.
            m_nTime = 0;
        }
	}
}
