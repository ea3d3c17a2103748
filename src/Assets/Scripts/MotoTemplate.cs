//摩托车模板
public class MotoTemplate{
	public int m_nId;					//摩托车ID
	public string m_strName;			//名称
	public int m_nType;					//类型
	public string m_strUimesh;			//界面模型
	public int m_nDiamond_Price;		//解锁价格
	public string m_strMesh;			//场景模型
	public int m_nAdd_Speed;			//加速度
	public float[] m_nSpeed;			//各等级速度
	public int[] m_nHp;					//各等级生命
	public int[] m_nExp_Update;			//升级经验
	public int[] m_nGold_Update;		//升级金币
	public string m_strDes;				//描述
	public int m_nAimoto;				//是否AI摩托
}
