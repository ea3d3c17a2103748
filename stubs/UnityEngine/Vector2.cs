// Stand-in for Unity 4's UnityEngine.Vector2: a 2D vector (only what the game uses).
namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}
}
