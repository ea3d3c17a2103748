/*
 * Drives a two-panel dialog window found by the scene name "DialogPanel". Awake registers this
 * component with the Client singleton, caches the background, both panels, their text labels and
 * frame sprites, hooks the background click, and hides everything. Callers then set text, frame
 * width, position and which panel shows. Each background click increments a counter that callers
 * read with GetIndex and reset with SetIndex.
 */
using UnityEngine;

public class UiDialog : MonoBehaviour
{
	private Client m_Client;
	
	private GameObject m_Win;

	private GameObject m_Panel1;
	
	private GameObject m_Panel2;

	private UILabel m_Label1;
	
	private UILabel m_Label2;

	private UISprite m_LFrame;

	private UISprite m_RFrame;

	private int m_nIndex;

	private GameObject m_Bg;

	// Use this for initialization
	void Awake ()
	{
		m_Client = Client.GetInstance ();
		
		// Registration happens in Awake, so Client only holds this reference once this object has
		// awakened.
		m_Client.m_DialogWin = this;
		
		m_Win = GameObject.Find ("DialogPanel");

        m_Bg = m_Win.transform.Find("bg").gameObject;

        m_Panel1 = m_Win.transform.Find ("Panel1").gameObject;

        m_Panel2 = m_Win.transform.Find ("Panel2").gameObject;
		
		m_Label1 = m_Win.transform.Find ("Panel1").Find ("text").GetComponent<UILabel> ();

        m_Label2 = m_Win.transform.Find ("Panel2").Find ("text").GetComponent<UILabel> ();

        m_LFrame = m_Panel1.transform.Find ("frame").GetComponent<UISprite> ();

        m_RFrame = m_Panel2.transform.Find ("frame").GetComponent<UISprite> ();

        // This click handler is the only thing that advances m_nIndex.
        m_Bg.GetComponent<UIGameEvent>().onClick = Btn_Event;

        m_Bg.SetActive(false);
		m_Panel1.SetActive (false);
		m_Panel2.SetActive (false);
		
		// Children are hidden before the window, so a later SetObjActive(true) shows no panel or
		// background until SetPanelVisibility or SetBg turns one on.
		m_Win.SetActive (false);
	}


	public void SetPanelVisibility (int index)
	{
        m_Panel1.SetActive(index == 1);
        // Panel2 mirrors Panel1, so exactly one panel is active: index 1 shows Panel1, and any
        // other value, such as 0 or 2, shows Panel2.
        m_Panel2.SetActive (! m_Panel1.activeSelf);
	}

    public void SetObjActive(bool active)
    {
        m_Win.SetActive(active);
    }

	public void SetPos (Vector3 pos)
	{
		m_Win.transform.localPosition = pos;
	}

	/// <summary>
	/// Sets the text.
	/// </summary>
	/// <param name="index">Index.	1-Panel1 2-Panel2</param>
	/// <param name="text">Text.</param>
	public void SetText (int index, string text)
	{
		// Indices other than 1 and 2 change nothing.
		if (index == 1) {
			m_Label1.text = text;
		} else if (index == 2) {
			m_Label2.text = text;
		}
	}

	
	/// <summary>
	/// Sets the size of the frame.
	/// </summary>
	/// <param name="index">Index.	1-Panel1 2-Panel2</param>
	/// <param name="w">The width.</param>
	public void SetFrameSize (int index, int w)
	{
		if (index == 1) {
			m_LFrame.width = w;
		} else if (index == 2) {
			m_RFrame.width = w;
		}
	}

	private void Btn_Event (GameObject obj, int index)
	{
		// A counter starting at 0 and going up by one per background click, e.g. three clicks
		// after SetIndex(0) make GetIndex return 3.
		m_nIndex ++ ;
	}


	public int GetIndex ()
	{
		return m_nIndex;
	}

	public void SetIndex (int value)
	{
		
		m_nIndex = value;
		
	}

    public void SetBg(bool show)
    {
        m_Bg.SetActive(show);
    }
}
