/*
 * Defines the four levels as RoadTemplate records: New fills the data every level shares, with
 * empty arrays for each optional list, and Create adds each level's item path, opponents, cars,
 * rankings and tasks in ID order. GetTemplate finds a level by ID the same way the item table
 * does, by index first and then by a scan. The numbers stored here are combined into prefab names
 * such as Perfabs/Map1 and Map1_1_Path1.
 */
using System.Collections.Generic;

//关卡模板
public class RoadTemplate{
	public int m_nId;							//关卡ID
	public string m_strName;					//名称
	public int m_nType;							//模式 1经典竞速 2生存模式 3障碍模式 4新手教程
	public int m_nMapid;						//地图 Perfabs/Map{m_nMapid}
	public int m_nLanepathid;					//车道路线 Map{地图}_{m_nLanepathid}_Path1~4
	public int m_nItempathid;					//道具路线 Map{地图}_{m_nItempathid}_Item{n}
	public int[][] m_nItem_List;				//各道具路线上的道具ID
	public int m_nDir;							//行进方向 1正向 -1反向
	public int m_nCircle_Count;					//圈数
	public float m_nDistance;					//路线长度
	public float[] m_nBrith_Pos;				//玩家出生{x, z, 角度}
	public string m_strMapskybox;				//天空盒 Skybox/下
	public float[] m_nAmbientlightcolor;		//环境光{r, g, b, a} 0~255
	public float[] m_nDirectionallightcolor;	//平行光颜色{r, g, b, a} 0~255
	public float[] m_nDirectionallightrotation;	//平行光角度{x, y, z}
	public int[] m_nAimoto_List;				//竞速AI摩托ID
	public float[][] m_nAimoto_Birth_Pos;		//竞速AI出生{x, z, 角度, 车道}
	public float[] m_nAimoto_Speed;				//竞速AI速度
	public int[] m_nAimotodeath_List;			//杀戮AI摩托ID
	public float[][] m_nAimotodeath_Birth_Pos;	//杀戮AI出生{路点, 角度, 车道}
	public int[] m_nAimotodeath_Hp;				//杀戮AI血量
	public float[] m_nAimotodeath_Speed;		//杀戮AI速度
	public int[] m_nAimotodeath_Weapon;			//杀戮AI武器道具ID
	public int[] m_nCar_List;					//汽车道具ID
	public float[][] m_nCar_Birth_Pos;			//汽车出生{路点, 角度}
	public float[] m_nCar_Speed;				//汽车速度
	public int[] m_nKill_Num;					//生存模式 第一/二/三名击杀数
	public int[] m_nLimit_Time;					//障碍模式 第一/二/三名用时(秒)
	/// <summary>
	/// Examples: level 2's {1, 3, 0} means at least 3 of item 1, the gold coin; level 4's {9, 1, 1}
	/// means fewer than 1 of item 9, the road block; level 3's {0, 1, 2} means no more than 1
	/// death.
	/// </summary>
	public int[][] m_nWin_Conditions;			//任务{道具ID, 数量, 0至少 1少于 2死亡不超过}
	public string[] m_strTask_Des;				//任务描述
	public string[] m_strDrama;					//剧情对话
	public int m_nAwardgold;					//第一名奖励金币
	public int m_nExp;							//经验
}

public class RoadTemplateManager{
	public List<RoadTemplate> m_List = new List<RoadTemplate>();

	public RoadTemplateManager(){

	}

	public RoadTemplate GetTemplate(int nId)
	{
		// IDs outside 1..Count return null; a level whose slot holds another ID is still found by
		// the scan.
		if(nId > 0 && nId - 1 < m_List.Count)
		{
			RoadTemplate roadTemplate = m_List[nId - 1];
			if(roadTemplate.m_nId == nId)
				return roadTemplate;

			for(int i = 0; i < m_List.Count; i++)
			{
				roadTemplate = m_List[i];
				if(roadTemplate.m_nId == nId)
					return roadTemplate;
			}
		}
		return null;
	}

	//四关共用地图1与车道路线1: 沿+z方向, 车道x = 989/993/997/1001, 路标每100一个(路点间距12.5), 起点z=20 终点z=1500
	public void Create()
	{
		RoadTemplate roadTemplate = null;

		//m_nId = 1 新手教程 (新玩家进入第一关)
		roadTemplate = New(1, "新手教程", 4);
		roadTemplate.m_nItem_List = new int[][]{new int[]{17, 2, 18, 14, 16}};
		roadTemplate.m_nAimotodeath_List = new int[]{5};
		// Death-AI births are {path point, angle, lane}: this one starts at path point 60 in lane
		// 2.
		roadTemplate.m_nAimotodeath_Birth_Pos = new float[][]{new float[]{60, 0, 2}};
		roadTemplate.m_nAimotodeath_Hp = new int[]{25};
		roadTemplate.m_nAimotodeath_Speed = new float[]{5f};
		roadTemplate.m_nAimotodeath_Weapon = new int[]{19};
		roadTemplate.m_nAwardgold = 1000;
		roadTemplate.m_nExp = 100;
		m_List.Add(roadTemplate);

		//m_nId = 2 经典竞速
		roadTemplate = New(2, "城郊公路", 1);
		roadTemplate.m_nItem_List = new int[][]{new int[]{17, 1, 1, 1, 2, 18, 16}};
		roadTemplate.m_nAimoto_List = new int[]{5, 6, 7};
		// Race-AI births are {x, z, angle, lane}: x 989, 997 and 1001 are lanes 1, 3 and 4, all at
		// z 8, just behind the start line at z 20.
		roadTemplate.m_nAimoto_Birth_Pos = new float[][]{new float[]{989, 8, 0, 1}, new float[]{997, 8, 0, 3}, new float[]{1001, 8, 0, 4}};
		// One speed per race-AI entry, index by index with m_nAimoto_List, so the three bikes run
		// 35, 37 and 39.
		roadTemplate.m_nAimoto_Speed = new float[]{35f, 37f, 39f};
		roadTemplate.m_nWin_Conditions = new int[][]{new int[]{1, 3, 0}};
		roadTemplate.m_strTask_Des = new string[]{"收集3个金币"};
		roadTemplate.m_strDrama = new string[]{
			"欢迎来到暴力摩托的世界，在这里只有速度和拳头说了算！",
			"前面那几个家伙都是这条路上的老手，别被他们甩在后面。",
			"冲进前三名才能解锁下一关，出发吧！"};
		roadTemplate.m_nAwardgold = 600;
		roadTemplate.m_nExp = 50;
		m_List.Add(roadTemplate);

		//m_nId = 3 生存模式
		roadTemplate = New(3, "荒野血战", 2);
		roadTemplate.m_nItem_List = new int[][]{new int[]{17, 1, 18, 18, 18, 14, 16}};
		roadTemplate.m_nAimotodeath_List = new int[]{6, 7, 8};
		// Three death AIs start 8 path points apart, at points 16, 24 and 32, each in its own
		// lane.
		roadTemplate.m_nAimotodeath_Birth_Pos = new float[][]{new float[]{16, 0, 1}, new float[]{24, 0, 2}, new float[]{32, 0, 3}};
		roadTemplate.m_nAimotodeath_Hp = new int[]{75, 75, 75};
		roadTemplate.m_nAimotodeath_Speed = new float[]{30f, 32f, 34f};
		roadTemplate.m_nAimotodeath_Weapon = new int[]{19, 20, 19};
		// Kills needed for first, second and third place: 3, 2 and 1.
		roadTemplate.m_nKill_Num = new int[]{3, 2, 1};
		roadTemplate.m_nWin_Conditions = new int[][]{new int[]{0, 1, 2}};
		roadTemplate.m_strTask_Des = new string[]{"死亡不超过1次"};
		roadTemplate.m_nAwardgold = 800;
		roadTemplate.m_nExp = 60;
		m_List.Add(roadTemplate);

		//m_nId = 4 障碍模式
		roadTemplate = New(4, "极速障碍", 3);
		roadTemplate.m_nItem_List = new int[][]{new int[]{17, 1, 8, 9, 10, 14, 16}};
		roadTemplate.m_nCar_List = new int[]{21, 22};
		// Car births are {path point, angle}: the two cars start at path points 8 and 16.
		roadTemplate.m_nCar_Birth_Pos = new float[][]{new float[]{8, 0}, new float[]{16, 0}};
		roadTemplate.m_nCar_Speed = new float[]{15f, 20f};
		// Seconds for first, second and third place; the limits grow by 20 each.
		roadTemplate.m_nLimit_Time = new int[]{60, 80, 100};
		roadTemplate.m_nWin_Conditions = new int[][]{new int[]{9, 1, 1}};
		roadTemplate.m_strTask_Des = new string[]{"不撞到路障"};
		roadTemplate.m_nAwardgold = 700;
		roadTemplate.m_nExp = 60;
		m_List.Add(roadTemplate);
	}

	//共用数据, 各关再填自己的
	private RoadTemplate New(int nId, string strName, int nType)
	{
		RoadTemplate roadTemplate = new RoadTemplate();
		roadTemplate.m_nId = nId;
		roadTemplate.m_strName = strName;
		roadTemplate.m_nType = nType;
		roadTemplate.m_nMapid = 1;
		roadTemplate.m_nLanepathid = 1;
		// The item path number equals the level ID, so each level gets its own Map1_{id}_Item1,
		// while all share lane path 1.
		roadTemplate.m_nItempathid = nId;
		roadTemplate.m_nDir = 1;
		roadTemplate.m_nCircle_Count = 1;
		// 1500 matches the finish z of 1500 and the single lap.
		roadTemplate.m_nDistance = 1500f;
		// Birth {x, z, angle}: x 995 is the road centre between lanes 993 and 997, z 10 is just
		// before the start line at z 20.
		roadTemplate.m_nBrith_Pos = new float[]{995f, 10f, 0f};
		roadTemplate.m_strMapskybox = "sky1";
		// Colours use a 0 to 255 scale; 128 is about half brightness.
		roadTemplate.m_nAmbientlightcolor = new float[]{128, 128, 128, 255};
		roadTemplate.m_nDirectionallightcolor = new float[]{255, 244, 214, 255};
		roadTemplate.m_nDirectionallightrotation = new float[]{50, -30, 0};
		// Optional lists start empty rather than null, so a level that never sets them still reads
		// as length zero.
		roadTemplate.m_nAimoto_List = new int[]{};
		roadTemplate.m_nAimoto_Birth_Pos = new float[][]{};
		roadTemplate.m_nAimoto_Speed = new float[]{};
		roadTemplate.m_nAimotodeath_List = new int[]{};
		roadTemplate.m_nAimotodeath_Birth_Pos = new float[][]{};
		roadTemplate.m_nAimotodeath_Hp = new int[]{};
		roadTemplate.m_nAimotodeath_Speed = new float[]{};
		roadTemplate.m_nAimotodeath_Weapon = new int[]{};
		roadTemplate.m_nCar_List = new int[]{};
		roadTemplate.m_nCar_Birth_Pos = new float[][]{};
		roadTemplate.m_nCar_Speed = new float[]{};
		roadTemplate.m_nKill_Num = new int[]{};
		roadTemplate.m_nLimit_Time = new int[]{};
		roadTemplate.m_nWin_Conditions = new int[][]{};
		roadTemplate.m_strTask_Des = new string[]{};
		roadTemplate.m_strDrama = new string[]{};
		return roadTemplate;
	}
}
