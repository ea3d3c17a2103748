// 公共常量: 声音, 道具价格与属性, 体力, 操作方式
public class Comm
{
	// 声音 (Resources/Sound/下的文件名)
	public const string SOUND_BG = "bg";// 界面背景音乐
	public const string SOUND_SCENEBG = "scene_bg";// 比赛背景音乐
	public const string SOUND_BTN = "button";// 按钮
	public const string SOUND_MOTO = "moto";// 摩托引擎
	public const string SOUND_BEGIN = "begin";// 比赛开始
	public const string SOUND_COUNTDOWN = "countdown";// 倒计时
	public const string SOUND_ADD_SPEED = "add_speed";// 加速
	public const string SOUND_AddHP = "add_hp";// 加血
	public const string SOUND_GOLD = "gold";// 金币
	public const string SOUND_SUCESS = "success";// 胜利
	public const string SOUND_FAIL = "fail";// 失败
	public const string SOUND_MissileAttack = "missile_attack";// 发射导弹
	public const string Sound_MissileBlast = "missile_blast";// 导弹爆炸
	public const string SOUND_WEAPONATTACK1 = "weapon_attack1";// 机关枪
	public const string SOUND_WEAPONATTACK2 = "weapon_attack2";// 飞弹
	public const string SOUND_WEAPONATTACK3 = "weapon_attack3";// 火焰枪
	public const string SOUND_WEAPONATTACK4 = "weapon_attack4";// 对空飞弹
	public const string SOUND_WEAPONATTACK5 = "weapon_attack5";// 炸弹
	public const string SOUND_WEAPONATTACK6 = "weapon_attack6";// 磁力
	public const string MUSIC_HitBlocks = "hit_blocks";// 撞障碍
	public const string MUSIC_HitBox = "hit_box";// 撞箱子
	public const string MUSIC_PACKAGE = "package";// 捡礼包
	public const string MUSIC_PICK = "pick";// 捡武器

	// 道具价格(金币): 导弹, 技巧手套, 开局冲刺, 氮气, 爆发增速, 润滑套件
	public static int[] ITEM_PRICE = { 2000, 1000, 1000, 2000, 1000, 1000 };
	// 道具属性: [1]技巧手套拾取范围倍数 [2]开局冲刺时间(秒) [3]氮气时间(秒) [4]爆发增速速度 [5]润滑套件加速度
	public static float[] ITEM_ATTRIBUTE = { 0f, 2f, 3f, 3f, 2f, 2f };
	// 加速: [0]加速区 [1]氮气
	public static float[] ADDSPEED_AREAORNITROGEN = { 4f, 6f };
	// 导弹无目标时的最远飞行距离
	public const float MISSLEATTACKDIS = 100f;

	// 体力: 上限, 恢复一点的秒数, 每局消耗
	public const int PHYSICL_MAX = 10;
	public const int PHYSICL_ADD_TIME = 300;
	public const int PHYSICL_REDUCE = 1;

	// 操作方式 (SceneWin.DIRECT): 0按键 1重力, 转弯角速度按操作方式取
	public static uint DIR_MODE = 0;
	public static float[] MIN_ANGLE = { 30f, 20f };
	public static float[] MAX_ANGLE = { 60f, 40f };

	// 场景中的道具下标
	public enum ITEM { MISSILE = 0, GOLD = 1, NITROUGEN = 3 }
	// 礼包内容ID
	public enum PROPERITIES_TYPE { MISSLE = 1, PLAE = 2, INIT_SPEED = 3, NITROGEN = 4, BURST_SPEED = 5, JB = 6, COIN = 7, HP = 8, MOTO = 10 }
	// 礼包里的摩托数量
	public enum MOTO_TYPE { NUM0 }
	// 比赛中捡到礼包: 购买后与氮气礼包同样刷新并继续比赛
	public enum PAUSE_TYPE { ITEM_PING_GIFT = 12 }

	// 秒数转成 分:秒
	public static string GetTimeString(int nTime)
	{
		return string.Format("{0:00}:{1:00}", nTime / 60, nTime % 60);
	}
}
