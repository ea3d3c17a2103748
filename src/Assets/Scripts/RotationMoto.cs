/*
 * Turns the object in timed fixed-angle steps like Rotation, and after each step fades or hides
 * two headlight objects found under child 0's moto/TurnNode path. Their state follows the angle
 * between the object's forward vector and the fixed direction (0,0,-1). The sign of forward's
 * component along (-1,0,0) chooses which rules apply. Angles outside the listed bands leave the
 * lights as they were.
 */
using UnityEngine;

public class RotationMoto : MonoBehaviour {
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
	private GameObject headlight1;
	private GameObject headlight2;
	private GameObject taillight1;
	private GameObject taillight2;
	private float m_nTime = 0.0f;
	public Vector3 point = Vector3.zero;
	private Vector3 pos = Vector3.zero;
	private Vector3 dir = Vector3.zero;
	public float angle = -1.0f;
	Vector3 screenOut = new Vector3(0,0,-1);
	Vector3 screenLeft = new Vector3(-1,0,0);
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
			headlight1 = transform.GetChild(0).Find("moto").Find("TurnNode").Find("headlight1").gameObject;
			headlight2 = transform.GetChild(0).Find("moto").Find("TurnNode").Find("headlight2").gameObject;
			if (headlight1 != null)
			{
				// cos gives the angle to the outward direction; cos2 is positive when forward
				// leans toward -x.
				float cos = Vector3.Dot(screenOut,transform.forward.normalized);
				float cos2 = Vector3.Dot(screenLeft,transform.forward.normalized);
				// Acos yields 0 to 180 degrees; this local is separate from the step angle field.
				float angle = Mathf.Acos(cos) * Mathf.Rad2Deg;
				if (cos2 > 0)
				{
					if (angle >= 100 && angle < 180)
					{
						headlight1.SetActive(false);
						headlight2.SetActive(false);
					}
					else if (angle >= 90 && angle < 100)
					{
						headlight1.SetActive(true);
						// Linear fade across the band: angle 95 gives c = 1 - 5/10 = 0.5, a mid
						// gray with full alpha, while 90 gives white.
						float c = 1 - (angle - 90.0f) / 10.0f;
						Color co = new Color(c,c,c,1);
						headlight1.renderer.material.SetColor("_Color", co);
					}
					else if (angle >= 70 && angle < 80)
					{
						headlight2.SetActive(true);
						float c = 1 - (angle - 70.0f) / 10.0f;
						Color co = new Color(c,c,c,1);
						headlight2.renderer.material.SetColor("_Color", co);
					}
				}
				else if (cos2 < 0)
				{
					if (angle >= 100 && angle < 180)
					{
						headlight1.SetActive(false);
						headlight2.SetActive(false);
					}
					else if (angle >= 90 && angle < 100)
					{
						// On this side the lights are recolored but not switched on, and
						// headlight2 is hidden in this band.
						float c = 1 - (angle - 90.0f) / 10.0f;
						Color co = new Color(c,c,c,1);
						headlight1.renderer.material.SetColor("_Color", co);
						headlight2.SetActive(false);
					}
					else if (angle >= 70 && angle < 80)
					{
						float c = 1 - (angle - 70.0f) / 10.0f;
						Color co = new Color(c,c,c,1);
						headlight2.renderer.material.SetColor("_Color", co);
					}
				}
				else
				{
					headlight1.SetActive(false);
					headlight2.SetActive(false);
				}
			}
			m_nTime = 0.0f;		
		}
	}
}
