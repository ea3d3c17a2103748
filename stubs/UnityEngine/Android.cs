// Stand-in for Unity 4's Android bridge (AndroidJavaClass/AndroidJavaObject) as the billing and channel SDK answers an unpaid user: Order is answered "0,<id>" (failed) on the next frame; every other Java method is missing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal AndroidJavaObject() { }

		public void Call(string methodName, params object[] args)
		{
			// Only Order exists here; Unity would call any Java method.
			if (methodName != "Order") throw new Exception("java.lang.NoSuchMethodError: " + methodName);
			// 像 Java 端的 UnitySendMessage 一样, 下一帧发 OrderBack
			Engine.s_OrderAnswers.Add("0," + args[0]);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject();
			throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
