// Stand-in for the iTween tween library: the calls the game makes are accepted and do nothing (no tween runs here).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInOutQuad }

	/// <summary>
	/// Does nothing here; iTween shakes the object's position.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args) { }

	public static void SetSpeed(GameObject target, float speed) { }

	public static void Pause(GameObject target) { }
}
