/*
 * Makes the camera follow a target bike from behind: each frame, its yaw eases toward the target's
 * yaw over about 0.3 seconds while pitch stays at 26 degrees. The camera is then placed 1.3 units
 * above the target and 3.3 units back along its own rear direction. Nothing happens while target
 * is null.
 */
using UnityEngine;

public class MotorCamera : MonoBehaviour {

	public  Transform target;

	private float m_nSmooth;
	private float m_nDistance;
	private float m_nHaight;
	private float m_nAngle;

	/// <summary>
	/// Carries the yaw velocity between frames for SmoothDampAngle.
	/// </summary>
	private float yVelocity = 0.1f;

	// Use this for initialization
	void Start () {
		
		m_nSmooth = 0.3f;
		m_nDistance = 1.2f;
		m_nHaight = 1.3f;
		m_nAngle = 26.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (null == target)
		{
			return;
		}

		// The clamp always yields 60, so the field of view is held at 60 every frame.
		camera.fieldOfView = Mathf.Clamp(60,60, 75);

		float wantedRotationAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, m_nSmooth);
		Vector3 position = target.position; 
					 position += Quaternion.Euler(m_nAngle, wantedRotationAngle, 0) * new Vector3(0, 0, -m_nDistance);
		transform.eulerAngles = new Vector3(m_nAngle, wantedRotationAngle, 0 );
		Vector3 backward = transform.rotation * -Vector3.forward;
    	// The offset uses the rotation set just above, so the camera sits behind the smoothed yaw,
    	// not the target's exact yaw.
    	transform.position = target.position + (new Vector3(0,m_nHaight,0)) + (backward * 3.3f);
	}
}
