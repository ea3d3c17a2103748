/*
 * Tracks the player's progress along a road and fills a progress-bar sprite to match. Init(string)
 * must run before SetStartAndEndRoad, which reads the Renderer children of that road object.
 * SetStartAndEndRoad raycasts down from the first and last points of a path to find the start and
 * end road segments, then sums the z-lengths of the segments in that range. SetFillAnount then
 * adds each step's distance as a fraction of that total, and at 70% it can pause the scene and
 * open the revive window once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetRoadLenght {
    private delegate bool RegistFunction(int index);
    private int m_bengin;
	private int m_end;
    private List<Info> m_lenght;
    private float m_totalLenght;
    RegistFunction m_Regist;
    GameObject m_parentRoad;
    UISprite m_sprite;
    /// <summary>
    /// Created lazily by Instance(). Every caller shares this one object, so both Init overloads
    /// and SetStartAndEndRoad overwrite each other's state.
    /// </summary>
    static GetRoadLenght m_getRoadLenght;
    bool m_IsShow;
    private GetRoadLenght()
    {
        m_lenght = new List<Info>();
    }

    public static GetRoadLenght Instance()
    {
        if (m_getRoadLenght == null)
        {
            m_getRoadLenght = new GetRoadLenght();
        }
        return m_getRoadLenght;
    }

    public void Init(string path)
    {
        m_parentRoad = null;
        m_parentRoad = GameObject.Find(path);
    }

    public void Init(RoadTemplate data)
    {
        m_totalLenght = data.m_nDistance;
        // Points at the distance bar and resets m_IsShow. SetStartAndEndRoad later switches
        // m_sprite to a different bar and does not reset m_IsShow.
        m_sprite = GameObject.Find("SceneWin/BattleWin/DistanceBar/Distance").GetComponent<UISprite>();
        m_sprite.fillAmount = 0;
        m_IsShow = false;
    }

	//设置 开始和结束路段，以飞机位置计算
	public void SetStartAndEndRoad(Vector3[] vectors,MyMoto moto)
	{
        //判断飞机目标下方地板的索引
        RaycastHit hit;
        float startError = 0, endError = 0;
        if (Physics.Raycast(vectors[0], Vector3.down, out hit, 100, (int)WindowLayer.Ground))
        {
            // Road segments are named by their integer index. int.Parse throws if a hit object's
            // name is not a number.
            m_bengin = int.Parse(hit.collider.gameObject.name);
            Debug.DrawRay(hit.collider.gameObject.transform.position, moto.m_Obj.transform.position, Color.green);
            startError = Vector3.Distance(hit.collider.gameObject.transform.position, moto.m_Obj.transform.position);
            startError -= hit.collider.renderer.bounds.size.z / 2;
            Debug.Log("误差" + startError);
        }

        if (Physics.Raycast(vectors[vectors.Length - 1], Vector3.down, out hit, 100, (int)WindowLayer.Ground))
        {
            // The segment under the last path point is left out of the range.
            m_end = int.Parse(hit.collider.gameObject.name) - 1;
            endError = Vector3.Distance(hit.collider.gameObject.transform.position, vectors[vectors.Length - 1]);
            endError = hit.collider.renderer.bounds.size.z / 2 + endError;
            Debug.Log("误差" + endError);
        }
        m_lenght.Clear();
        m_totalLenght = 0;
        m_sprite = null;
        // When the start index is above the end index, the range covers both ends of the
        // numbering. For example, begin 8 and end 2 select segments 8, 9 and so on, plus 0, 1 and
        // 2. Otherwise only 8 through 2 inclusive would match, which is nothing.
        if (m_bengin > m_end)
        {
            m_Regist = IsLenghtOr;
        }
        else
        {
            m_Regist = IsLenghtAnd;
        }

        Renderer[] array = m_parentRoad.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < array.Length; i++)
        {
            int index = int.Parse(array[i].gameObject.name);
            if (m_Regist(index))
            {
                m_lenght.Add(new Info(array[i].bounds.size.x, array[i].bounds.size.z));
                m_totalLenght += array[i].bounds.size.z;
            }
        }
        m_sprite = GameObject.Find("SceneWin/BattleWin/PathLenghtBar/PathLenght").GetComponent<UISprite>();
        
        m_sprite.fillAmount = 0;
        Debug.Log("开始" + m_bengin + "结束" + m_end);
        Debug.Log("总路程" + m_totalLenght);
	}

    public void SetFillAnount(float speed)
    {
        // For example, with a total length of 1000 and a speed of 5, each call adds 0.005 to the
        // fill.
        m_sprite.fillAmount += speed / m_totalLenght;
        // m_IsShow makes this check fire at most once until Init(RoadTemplate) resets the flag.
        if (m_sprite.fillAmount >= 0.7f && !m_IsShow)
        {
            m_IsShow = true;
            if (Client.GetInstance().m_SceneWin.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.MATCH)
            {
                if (Client.GetInstance().m_SceneWin.m_Scene.m_nRank >= 3)
                {
                    Client.GetInstance().m_SceneWin.m_bIsPase = true;
                    Client.GetInstance().m_ReviveWin.Init(1);
                }
            }
            else if(Client.GetInstance().m_SceneWin.m_Scene.m_Template.m_nType == (int)SceneState.TYPE.BATTLE)
            {
                // Compares the kill count with the third entry of the template's kill thresholds.
                if (Client.GetInstance().m_SceneWin.m_Scene.m_nKill_Num < Client.GetInstance().m_SceneWin.m_Scene.m_Template.m_nKill_Num[2])
                {
                    Client.GetInstance().m_SceneWin.m_bIsPase = true;
                    Client.GetInstance().m_ReviveWin.Init(2);
                }
            }
        }
    }

	private bool IsLenghtAnd(int index)
    {
		return  index >= m_bengin && index <= m_end;
    }

    private bool IsLenghtOr(int index)
    {
        return  index >= m_bengin || index <= m_end;
    }

	public struct Info
	{
		public float width;
		public float hight;
		public Info(float w,float h)
		{
			width = w;
			hight = h;
		}
	}


}
