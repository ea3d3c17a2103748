// Stand-in for iTween's path component (iTweenPath) as the game used it: a named list of nodes, plus the item id of each node,
// registered by name while the component is enabled.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	public List<int> itemIds = new List<int>();

	static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	void OnEnable()
	{
		paths[pathName] = this;
	}

	void OnDisable()
	{
		Unregister();
	}

	void OnDestroy()
	{
		Unregister();
	}

	void Unregister()
	{
		iTweenPath path;
		if (paths.TryGetValue(pathName, out path) && (object)path == this)
			paths.Remove(pathName);
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (paths.TryGetValue(requestedName, out path))
			return path.nodes.ToArray();
		Debug.Log("iTweenPath: no path named " + requestedName);
		return null;
	}

	public static int[] GetItemIds(string requestedName)
	{
		iTweenPath path;
		if (paths.TryGetValue(requestedName, out path))
			return path.itemIds.ToArray();
		return null;
	}

	public static void Clear()
	{
		paths.Clear();
	}
}
