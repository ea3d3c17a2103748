/*
 * Turns a list of waypoints into evenly spaced route points.
 */
using UnityEngine;

// 路线工具: 把路标点加密成路线点
public static class PathHelper
{
	// 每两个相邻路标之间线性插入n个点, 最后加上终点
	public static Vector3[] PathList(Vector3[] points, int n)
	{
		if (points == null)
			return null;
		// Example: 17 waypoints 100 apart with n 8 give 16 * 8 + 1 = 129 points, 12.5 apart; a
		// single waypoint gives just itself.
		Vector3[] list = new Vector3[(points.Length - 1) * n + 1];
		for (int i = 0; i < points.Length - 1; i++)
		{
			for (int j = 0; j < n; j++)
			{
				list[i * n + j] = Vector3.Lerp(points[i], points[i + 1], (float)j / n);
			}
		}
		list[list.Length - 1] = points[points.Length - 1];
		return list;
	}
}
