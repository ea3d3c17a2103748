/*
 * Holds the item table: Create fills m_List with thirty templates in ID order, and GetTemplate
 * finds one by ID, first at index ID - 1 and then by a scan. The levels' item paths list these
 * IDs, and each template names its prefab under Perfabs and an optional show effect under effect.
 */
using System.Collections;

//道具模板
public class ItemTemplate{
	public int m_nId;					//道具ID(Item.Collect按ID处理)
	public string m_strName;			//名称
	public int m_nType;					//1旋转 2巡逻 3伸缩 4导弹 其他静止
	public string m_strMesh;			//模型(Perfabs/下)
	public string m_strShow_Effect;		//显示特效(effect/下), 空为显示模型
	public float[] m_nCollider_Size;	//碰撞盒大小, 全0不改
	public int m_nHp;					//伤害/回血/武器攻击力
	public int m_nBreach;				//1可被导弹击毁
	public int m_nRelive;				//>0死亡后重生
	public int m_nPrice;				//武器价格
}

public class ItemTemplateManager{
	public ArrayList m_List = new ArrayList();

	public ItemTemplateManager(){

	}

	public ItemTemplate GetTemplate(int nId)
	{
		// IDs outside 1..Count return null without a scan; for ID 9 the first look is m_List[8].
		if(nId > 0 && nId - 1 < m_List.Count)
		{
			ItemTemplate itemTemplate = (ItemTemplate)m_List[nId - 1];
			if(itemTemplate.m_nId == nId)
				return itemTemplate;

			// The scan runs only when the slot holds a different ID, and returns the first
			// template with the wanted ID.
			for(int i = 0; i < m_List.Count; i++)
			{
				itemTemplate = (ItemTemplate)m_List[i];
				if(itemTemplate.m_nId == nId)
					return itemTemplate;
			}
		}
		return null;
	}

	private void Add(int nId, string strName, int nType, string strMesh, string strShow_Effect, float[] nCollider_Size, int nHp, int nBreach, int nPrice)
	{
		ItemTemplate itemTemplate = new ItemTemplate();
		itemTemplate.m_nId = nId;
		itemTemplate.m_strName = strName;
		itemTemplate.m_nType = nType;
		itemTemplate.m_strMesh = strMesh;
		itemTemplate.m_strShow_Effect = strShow_Effect;
		itemTemplate.m_nCollider_Size = nCollider_Size;
		itemTemplate.m_nHp = nHp;
		itemTemplate.m_nBreach = nBreach;
		// m_nRelive has no parameter and is 0 for every template added here.
		itemTemplate.m_nRelive = 0;
		itemTemplate.m_nPrice = nPrice;
		m_List.Add(itemTemplate);
	}

	//ID须从1连续编号: GetTemplate按下标取, 场景按ID计数(m_MotoGetItems)
	public void Create()
	{
		// Shared arrays: each template given pick or none holds the same array instance, so
		// writing into one template's m_nCollider_Size changes all the others that share it.
		float[] pick = new float[]{2f, 2f, 2f};		//拾取道具碰撞盒
		float[] none = new float[]{0f, 0f, 0f};

		//路面道具
		Add(1, "金币", 0, "item_gold", "", pick, 0, 0, 0);
		Add(2, "氮气", 0, "item_nitrogen", "effect_item_nitrogen", pick, 0, 0, 0);
		Add(3, "磁铁", 0, "item_magnet", "effect_item_magnet", pick, 0, 0, 0);
		Add(4, "左跳板", 0, "item_jump_left", "", new float[]{3f, 1f, 3f}, 0, 0, 0);
		Add(5, "右跳板", 0, "item_jump_right", "", new float[]{3f, 1f, 3f}, 0, 0, 0);
		Add(6, "跳板", 0, "item_jump", "", new float[]{3f, 1f, 3f}, 0, 0, 0);
		Add(7, "加速带", 0, "item_speed_area", "", new float[]{3f, 1f, 3f}, 0, 0, 0);
		Add(8, "护盾", 0, "item_shield", "", pick, 0, 0, 0);
		// Blocks 9 to 13 carry damage in m_nHp, from 10 to 20, and m_nBreach 1.
		Add(9, "路障", 0, "item_block1", "", pick, 10, 1, 0);
		Add(10, "木箱", 0, "item_block2", "", pick, 10, 1, 0);
		Add(11, "油桶", 0, "item_block3", "", pick, 15, 1, 0);
		Add(12, "石块", 0, "item_block4", "", pick, 20, 1, 0);
		Add(13, "铁栅栏", 0, "item_block5", "", pick, 20, 1, 0);
		Add(14, "医疗包", 0, "item_hp", "", pick, 50, 0, 0);
		// The only template of type 4, with its collider left as it is.
		Add(15, "导弹", 4, "item_missile", "", none, 0, 0, 0);
		Add(16, "终点线", 0, "item_finish_line", "", new float[]{16f, 4f, 1f}, 0, 0, 0);
		Add(17, "起点线", 0, "item_start_line", "", new float[]{16f, 4f, 1f}, 0, 0, 0);
		Add(18, "导弹箱", 0, "item_missile_box", "", pick, 0, 0, 0);
		//武器(m_nHp为攻击力)
		Add(19, "双节棍", 0, "weapon19", "", none, 25, 0, 500);
		Add(20, "棒球棍", 0, "weapon20", "", none, 35, 0, 2000);
		//汽车
		Add(21, "卡车", 0, "car1", "", none, 0, 1, 0);
		Add(22, "轿车", 0, "car2", "", none, 0, 1, 0);
		Add(23, "巴士", 0, "car3", "", none, 0, 1, 0);
		//礼包
		Add(24, "神秘礼包", 0, "item_gift", "effect_item_gift", pick, 0, 0, 0);
		// IDs 24 to 30 mix a gift, two more cars and four more weapons, so item kinds are not
		// grouped by ID range.
		Add(25, "油罐车", 0, "car4", "", none, 0, 1, 0);
		Add(26, "警车", 0, "car5", "", none, 0, 1, 0);
		Add(27, "砍刀", 0, "weapon27", "", none, 50, 0, 5000);
		Add(28, "铁链", 0, "weapon28", "", none, 70, 0, 10000);
		Add(29, "斧头", 0, "weapon29", "", none, 90, 0, 20000);
		Add(30, "狼牙棒", 0, "weapon30", "", none, 120, 0, 40000);
	}
}
