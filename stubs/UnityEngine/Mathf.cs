// Stand-in for Unity 4's UnityEngine.Mathf: float maths helpers, computed as Unity's.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float helpers over MathF; SmoothDampAngle gives the private SmoothDamp the shortest-way
	/// target and Time.deltaTime.
	/// </summary>
	public struct Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public const float Deg2Rad = 0.0174532924f;

		public static float Abs(float f) { return MathF.Abs(f); }
		public static float Acos(float f) { return MathF.Acos(f); }
		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }

		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }

		public static float Lerp(float from, float to, float t) { return from + (to - from) * Clamp01(t); }

		// 两个角度之间最短的差 (-180, 180]
		public static float DeltaAngle(float current, float target)
		{
			float delta = target - current;
			delta -= MathF.Floor(delta / 360f) * 360f;
			if (delta > 180f)
				delta -= 360f;
			return delta;
		}

		// 角度平滑阻尼, 走最短的一侧, 用本帧的 Time.deltaTime
		public static float SmoothDampAngle(float current, float target, ref float currentVelocity, float smoothTime)
		{
			return SmoothDamp(current, current + DeltaAngle(current, target), ref currentVelocity, smoothTime, Time.deltaTime);
		}

		// 临界阻尼弹簧 (无最大速度)
		static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float deltaTime)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float change = current - target;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * exp;
			float output = target + (change + temp) * exp;
			if (target - current > 0f == output > target)
			{
				output = target;
				currentVelocity = 0f;
			}
			return output;
		}
	}
}
