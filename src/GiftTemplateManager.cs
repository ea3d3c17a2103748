/*
 * Keeps an in-memory catalogue of gift templates, built by hand in Create, and looks them up by
 * their own id or by their SDK id. Create must run before either lookup, because until then m_List
 * is empty and both lookups return null. Create appends twenty templates with ids 1 to 20 in
 * ascending order. GetTemplate's fast path relies on that layout, where id n sits at index n-1.
 * Each template pairs display data (name, icons, description) with a price array and a list of
 * property rewards.
 */
using System.Collections;

public class GiftTemplateManager{

	/// <summary>
	/// Every element must be a GiftTemplate, because both lookups cast each element directly and
	/// any other type would make the cast throw during a lookup.
	/// </summary>
	public ArrayList m_List = new ArrayList();

	/// <summary>
	/// The list starts empty, and nothing is loaded until Create is called.
	/// </summary>
	public GiftTemplateManager(){

	}

	/// <summary>
	/// Returns the template whose m_nId equals nId, or null. With the order Create produces,
	/// GetTemplate(7) reads index 6 and returns at once.
	/// </summary>
	public GiftTemplate GetTemplate(int nId){
		// Guards the index nId-1 before it is read. Ids of 0 or less, and ids greater than the
		// list count, return null without any search, even if a template with that id sits
		// elsewhere in the list.
		if(nId >0 && nId-1 < m_List.Count){
			GiftTemplate pTemplate = (GiftTemplate)m_List[nId-1];
			// The fast path is valid only while list position matches id. If templates were
			// inserted out of order, this check fails and the linear scan below takes over.
			if(pTemplate.m_nId == nId){ 
			     return pTemplate;
			}
			// Fallback scan in list order, returning the first template with a matching id. It
			// runs only when the fast-path slot holds a different id.
			for(int i=0; i<m_List.Count; i++){
				pTemplate = (GiftTemplate)m_List[i];
				if(pTemplate.m_nId == nId){
					 return pTemplate;
				}
			}
		}
		// Reached when nId is out of range or no element carries that id.
		return null;
	}

	/// <summary>
	/// Returns the first template in list order whose m_nSdk_Id equals id, or null. SDK ids are not
	/// unique: ids 1, 2, 3, 4 and 6 all use SDK id 0, so GetTemplateOfSdkID(0) always returns
	/// template 1.
	/// </summary>
	public GiftTemplate GetTemplateOfSdkID(int id){
		for(int i=0; i< m_List.Count;i++){
			if(((GiftTemplate)m_List[i]).m_nSdk_Id == id){
				return (GiftTemplate)m_List[i];
			}
		}
		// Also the result when Create has not been called and the list is empty.
		return null;
	}


	/// <summary>
	/// Appends the fixed catalogue without clearing m_List first. A second call adds twenty more
	/// copies at indices 20 to 39. GetTemplate still finds the first copies through the fast path,
	/// and GetTemplateOfSdkID also returns the first copies because it scans from the start.
	/// </summary>
	public void Create(){
		// One variable is reused for every template, and each block replaces it with a fresh
		// instance before setting fields and adding it.
		GiftTemplate pTemplate = null;
		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 1;
		pTemplate.m_strName = "免费大礼包";
		pTemplate.m_nSdk_Id = 0;
		pTemplate.m_strIcon = "libaotubiao";
		pTemplate.m_strIcon_Shop = "libaotubiao";
		pTemplate.m_strLogo = "";
		// Each price array holds three values. The free templates use zeros in all three slots,
		// while some paid ones differ between slots, such as template 14 with 28, 28, 20.
		pTemplate.m_nPrice = new float[]{0,0,0};
		// Each inner array is a pair of a Comm.PROPERITIES_TYPE value cast to int and an amount.
		// This template grants two rewards, HP 1 and COIN 1000, and m_strDes restates them as
		// text.
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.HP,1},new int[]{(int)Comm.PROPERITIES_TYPE.COIN,1000}};
		// m_nFrame varies independently of the number of content pairs. Here it is 4 with only two
		// pairs.
		pTemplate.m_nFrame = 4;
		pTemplate.m_strDes_Flag= "libao_flag2";
		pTemplate.m_strDes = "体力x1，金币x1000";
		// Added first, so it lands at index 0, matching id 1 for GetTemplate's fast path.
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 2;
		pTemplate.m_strName = "免费爱心大礼包";
		pTemplate.m_nSdk_Id = 0;
		pTemplate.m_strIcon = "libaotubiao";
		pTemplate.m_strIcon_Shop = "libaotubiao";
		pTemplate.m_strLogo = "";
		pTemplate.m_nPrice = new float[]{0,0,0};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,150}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag2";
		pTemplate.m_strDes = "金币x150";
		
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 3;
		pTemplate.m_strName = "免费技巧手套礼包";
		pTemplate.m_nSdk_Id = 0;
		pTemplate.m_strIcon = "libaotubiao";
		pTemplate.m_strIcon_Shop = "libaotubiao";
		pTemplate.m_strLogo = "";
		pTemplate.m_nPrice = new float[]{0,0,0};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,1}};
		pTemplate.m_nFrame = 3;
		pTemplate.m_strDes_Flag= "libao_flag2";
		pTemplate.m_strDes = "技巧手套x1";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 4;
		pTemplate.m_strName = "免费开局冲刺礼包";
		pTemplate.m_nSdk_Id = 0;
		pTemplate.m_strIcon = "libaotubiao";
		pTemplate.m_strIcon_Shop = "libaotubiao";
		pTemplate.m_strLogo = "";
		pTemplate.m_nPrice = new float[]{0,0,0};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.INIT_SPEED,1}};
		pTemplate.m_nFrame = 3;
		pTemplate.m_strDes_Flag= "libao_flag2";
		pTemplate.m_strDes = "开局冲刺x1";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 5;
		pTemplate.m_strName = "新手礼包";
		// The first nonzero SDK id in the list. Later templates do not assign SDK ids in id order:
		// template 9 uses 8, and template 14 uses 4.
		pTemplate.m_nSdk_Id = 1;
		pTemplate.m_strIcon = "libao_xishou";
		pTemplate.m_strIcon_Shop = "libao_xishou";
		pTemplate.m_strLogo = "caozhi";
		// Prices are floats, so fractional amounts such as 0.01 and 0.1 are representable here
		// alongside the whole-number prices of other templates.
		pTemplate.m_nPrice = new float[]{0.01f,0.1f,0.1f};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,200}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag3";
		pTemplate.m_strDes = "金币x200";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 6;
		pTemplate.m_strName = "幸运大礼包";
		pTemplate.m_nSdk_Id = 0;
		pTemplate.m_strIcon = "libao_zhufu";
		pTemplate.m_strIcon_Shop = "libao_zhufu";
		pTemplate.m_strLogo = "";
		pTemplate.m_nPrice = new float[]{0,0,0};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,1000}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag3";
		pTemplate.m_strDes = "金币x1000";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 7;
		pTemplate.m_strName = "20点体力";
		pTemplate.m_nSdk_Id = 2;
		pTemplate.m_strIcon = "tilitubiao2";
		// The shop icon can differ from the regular icon. Here each one names its own asset.
		pTemplate.m_strIcon_Shop = "shop_tilitubiao2";
		pTemplate.m_strLogo = "wuzhe";
		pTemplate.m_nPrice = new float[]{20,20,20};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.HP,20}};
		pTemplate.m_nFrame = 2;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "体力x20";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 8;
		pTemplate.m_strName = "5点体力";
		pTemplate.m_nSdk_Id = 3;
		pTemplate.m_strIcon = "tilitubiao";
		pTemplate.m_strIcon_Shop = "shop_tilitubiao1";
		pTemplate.m_strLogo = "liuzhe";
		pTemplate.m_nPrice = new float[]{8,8,8};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.HP,5}};
		pTemplate.m_nFrame = 2;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "体力x5";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 9;
		pTemplate.m_strName = "氮气大礼包";
		pTemplate.m_nSdk_Id = 8;
		pTemplate.m_strIcon = "danqitubiao2";
		// The shop icon is left as an empty string for this template, unlike the others that set
		// one.
		pTemplate.m_strIcon_Shop = "";
		pTemplate.m_strLogo = "";
		pTemplate.m_nPrice = new float[]{4,4,4};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.NITROGEN,3}};
		pTemplate.m_nFrame = 3;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "氮气x3";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 10;
		pTemplate.m_strName = "金币大礼包";
		pTemplate.m_nSdk_Id = 5;
		pTemplate.m_strIcon = "jinbitubiao3";
		pTemplate.m_strIcon_Shop = "shop_jinbitubiao1";
		pTemplate.m_strLogo = "xianshi";
		pTemplate.m_nPrice = new float[]{16,16,16};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,80000}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "金币x80000";
		m_List.Add(pTemplate);


		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 11;
		pTemplate.m_strName = "3万金币";
		pTemplate.m_nSdk_Id = 6;
		pTemplate.m_strIcon = "jinbitubiao2";
		pTemplate.m_strIcon_Shop = "shop_jinbitubiao1";
		pTemplate.m_strLogo = "caozhi";
		pTemplate.m_nPrice = new float[]{8,8,8};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,30000}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "金币x30000";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 12;
		pTemplate.m_strName = "3000金币";
		pTemplate.m_nSdk_Id = 7;
		pTemplate.m_strIcon = "jinbitubiao1";
		pTemplate.m_strIcon_Shop = "public_gold";
		pTemplate.m_strLogo = "chanxiao";
		pTemplate.m_nPrice = new float[]{2,2,2};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,3000}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "金币x3000";
		m_List.Add(pTemplate);


		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 13;
		pTemplate.m_strName = "限时大礼包";
		pTemplate.m_nSdk_Id = 9;
		pTemplate.m_strIcon = "libao_xianshi";
		pTemplate.m_strIcon_Shop = "libao_xianshi";
		pTemplate.m_strLogo = "xianshi";
		pTemplate.m_nPrice = new float[]{8,8,8};
		// A multi-reward template: four pairs, each granting one unit of a different property.
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,1},new int[]{(int)Comm.PROPERITIES_TYPE.INIT_SPEED,1},new int[]{(int)Comm.PROPERITIES_TYPE.NITROGEN,1},new int[]{(int)Comm.PROPERITIES_TYPE.MISSLE,1}};
		pTemplate.m_nFrame = 6;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "技巧手套x1，开局冲刺x1，氮气x1，导弹x1";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 14;
		pTemplate.m_strName = "促销大礼包";
		pTemplate.m_nSdk_Id = 4;
		pTemplate.m_strIcon = "jinbitubiao3";
		pTemplate.m_strIcon_Shop = "shop_jinbitubiao1";
		pTemplate.m_strLogo = "xianshi";
		pTemplate.m_nPrice = new float[]{28,28,20};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.COIN,150000}};
		pTemplate.m_nFrame = 1;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "金币x150000";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 15;
		pTemplate.m_strName = "哈雷蓝鸟礼包";
		pTemplate.m_nSdk_Id = 10;
		pTemplate.m_strIcon = "libao_moto4";
		pTemplate.m_strIcon_Shop = "libao_moto4";
		pTemplate.m_strLogo = "xianshi";
		pTemplate.m_nPrice = new float[]{28,28,20};
		// In the MOTO pair the second slot holds a Comm.MOTO_TYPE value cast to int rather than a
		// count. Code reading the pairs has to interpret the second slot according to the first.
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.MOTO,(int)Comm.MOTO_TYPE.NUM0},new int[]{(int)Comm.PROPERITIES_TYPE.COIN,10000},
			new int[]{(int)Comm.PROPERITIES_TYPE.MISSLE,4},new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,4},new int[]{(int)Comm.PROPERITIES_TYPE.INIT_SPEED,4}};
		pTemplate.m_nFrame = 7;
		// Only this template uses libao_flag1. The others use libao_flag2, libao_flag3 or
		// libao_flag4.
		pTemplate.m_strDes_Flag= "libao_flag1";
		pTemplate.m_strDes = "解锁哈雷蓝鸟，金币x10000，导弹x4，技巧手套x4，开局冲刺x4";
		m_List.Add(pTemplate);


		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 16;
		pTemplate.m_strName = "导弹大礼包";
		pTemplate.m_nSdk_Id = 11;
		pTemplate.m_strIcon = "libao_daodan";
		pTemplate.m_strIcon_Shop = "libao_daodan";
		pTemplate.m_strLogo = "caozhi";
		pTemplate.m_nPrice = new float[]{8,8,8};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.MISSLE,6}};
		pTemplate.m_nFrame = 3;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "导弹x6";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 17;
		pTemplate.m_strName = "通关大礼包";
		pTemplate.m_nSdk_Id = 12;
		pTemplate.m_strIcon = "libao_tonguan";
		pTemplate.m_strIcon_Shop = "libao_tonguan";
		pTemplate.m_strLogo = "caozhi";
		pTemplate.m_nPrice = new float[]{16,16,16};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,2},new int[]{(int)Comm.PROPERITIES_TYPE.HP,2},new int[]{(int)Comm.PROPERITIES_TYPE.MISSLE,2},new int[]{(int)Comm.PROPERITIES_TYPE.COIN,10000}};
		pTemplate.m_nFrame = 6;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "技巧手套x2，体力x2，导弹x2，金币x10000";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 18;
		pTemplate.m_strName = "闯关大礼包";
		pTemplate.m_nSdk_Id = 13;
		pTemplate.m_strIcon = "libao_chuanguan";
		pTemplate.m_strIcon_Shop = "libao_chuanguan";
		pTemplate.m_strLogo = "rexiao";
		pTemplate.m_nPrice = new float[]{18,18,18};
		// Seven pairs, each with amount 2, spanning two source lines. Its m_strDes lists the same
		// seven rewards, though in a slightly different order from the pairs.
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.HP,2},new int[]{(int)Comm.PROPERITIES_TYPE.MISSLE,2},new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,2},
			new int[]{(int)Comm.PROPERITIES_TYPE.INIT_SPEED,2},new int[]{(int)Comm.PROPERITIES_TYPE.NITROGEN,2},new int[]{(int)Comm.PROPERITIES_TYPE.BURST_SPEED,2},new int[]{(int)Comm.PROPERITIES_TYPE.JB,2}};
		pTemplate.m_nFrame = 9;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "体力x2，导弹x2，技巧手套x2，氮气x2，开局冲刺x2，爆发增速x2，润滑套件x2";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 19;
		pTemplate.m_strName = "豪华大礼包";
		pTemplate.m_nSdk_Id = 14;
		pTemplate.m_strIcon = "libao_haohua";
		pTemplate.m_strIcon_Shop = "libao_haohua";
		pTemplate.m_strLogo = "xianshi";
		pTemplate.m_nPrice = new float[]{28,28,20};
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.HP,10},new int[]{(int)Comm.PROPERITIES_TYPE.MISSLE,10},new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,10},
			new int[]{(int)Comm.PROPERITIES_TYPE.INIT_SPEED,10},new int[]{(int)Comm.PROPERITIES_TYPE.NITROGEN,10},new int[]{(int)Comm.PROPERITIES_TYPE.COIN,10000}};
		pTemplate.m_nFrame = 8;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "体力x10，导弹x10，技巧手套x10，氮气x10，开局冲刺x10，金币x10000";
		m_List.Add(pTemplate);

		pTemplate = new GiftTemplate();
		pTemplate.m_nId = 20;
		pTemplate.m_strName = "超值大礼包";
		pTemplate.m_nSdk_Id = 15;
		pTemplate.m_strIcon = "libao_haohua";
		pTemplate.m_strIcon_Shop = "libao_haohua";
		pTemplate.m_strLogo = "caozhi";
		pTemplate.m_nPrice = new float[]{28,28,20};
		// The last template added, at index 19 for id 20. Any template appended after it should
		// take id 21 to keep the index-equals-id-minus-one layout that GetTemplate's fast path
		// expects.
		pTemplate.m_nContent = new int[][]{new int[]{(int)Comm.PROPERITIES_TYPE.PLAE,10},new int[]{(int)Comm.PROPERITIES_TYPE.INIT_SPEED,10},new int[]{(int)Comm.PROPERITIES_TYPE.NITROGEN,10},
			new int[]{(int)Comm.PROPERITIES_TYPE.BURST_SPEED,10},new int[]{(int)Comm.PROPERITIES_TYPE.JB,10},new int[]{(int)Comm.PROPERITIES_TYPE.COIN,10000}};
		pTemplate.m_nFrame = 8;
		pTemplate.m_strDes_Flag= "libao_flag4";
		pTemplate.m_strDes = "技巧手套x10，氮气x10，开局冲刺x10，爆发增速x10，润滑套件x10，金币x10000";
		m_List.Add(pTemplate);
	}

}
