//礼包模板
public class GiftTemplate{
	public int m_nId;					//礼包ID
	public string m_strName;			//名称
	public int m_nSdk_Id;				//计费点ID
	public string m_strIcon;			//图标
	public string m_strIcon_Shop;		//商店图标
	public string m_strLogo;			//标志
	public float[] m_nPrice;			//价格
	public int[][] m_nContent;			//内容{类型,数量}
	public int m_nFrame;				//边框
	public string m_strDes_Flag;		//描述标签
	public string m_strDes;				//描述
}
