/*
 * Passes NGUI's OnClick and OnPress messages on to delegates the window code assigns, adding
 * m_nIndex so one handler can serve several buttons.
 */
using UnityEngine;

// 界面事件: NGUI发来OnClick/OnPress时, 调用界面挂上的回调, 并带上按钮编号
public class UIGameEvent : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go, int index);
	public delegate void BoolDelegate(GameObject go, bool state, int index);

	public VoidDelegate onClick;// 点击
	public BoolDelegate onPress;// 按下/抬起
	public int m_nIndex;// 按钮编号

	void OnClick()
	{
		// With no delegate assigned the message does nothing.
		if (onClick != null)
			onClick(gameObject, m_nIndex);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null)
			onPress(gameObject, isPressed, m_nIndex);
	}
}
