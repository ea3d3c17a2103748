/*
 * Turns the object in timed fixed-angle steps around a pivot or about one of its starting axes.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
	public enum Mode 
	{
		RotateAround,
		Rotate,
	}
	public Mode mode;
	public enum Axis
	{
		Up,Forward,Right
	}
	public Axis axis;
	private float m_nTime = 0.0f;
	public Vector3 point = Vector3.zero;
	private Vector3 pos = Vector3.zero;
	private Vector3 dir = Vector3.zero;
	public float angle = -1.0f;
	// Use this for initialization
	void Start () 
	{
		pos = transform.position + point;
		if (axis == Axis.Up)
		{
			dir = transform.up;
		}
		else if (axis == Axis.Forward)
		{
			dir = transform.forward;
		}
		else if (axis == Axis.Right)
		{
			dir = transform.right;
		}
	}
	void Update () 
	{
		m_nTime += Time.deltaTime;
		// At 60 fps this fires every second frame, so angle -1 gives about -30 degrees per second;
		// the reset discards leftover time.
		if (m_nTime > 0.02f)
		{
			if (mode == Mode.RotateAround)
			{
				transform.RotateAround(pos,dir,angle);
			}
			else if (mode == Mode.Rotate)
			{
				transform.Rotate(dir,angle);
			}
			m_nTime = 0.0f;		
		}
	}
}
