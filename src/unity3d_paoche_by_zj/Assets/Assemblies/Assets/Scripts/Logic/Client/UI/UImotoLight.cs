using UnityEngine;

public class UImotoLight : MonoBehaviour {

    Vector3 screenOut = new Vector3(0,0,-1);
    float m_nTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        m_nTime += Time.deltaTime;
        // Roughly every 0.02 s, forces the object to face world -z whatever its parent's rotation.
        if( m_nTime > 0.02f )
        {
            transform.forward = screenOut; 
            m_nTime = 0;
        }
	}
}
