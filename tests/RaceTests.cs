// Races of each mode on the test track, started and driven as a player does, to the result panel; then the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Path prefix of the race HUD under the scene window.
	/// </summary>
	const string HUD = "SceneWin/BattleWin/";

	/// <summary>
	/// The player moto's world z, used as how far it has run.
	/// </summary>
	static float Z(Scene s) { return s.m_MyMoto.m_Obj.transform.position.z; }

	/// <summary>
	/// Fails the test if the race track log text contains "Exception".
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain("Exception", RaceTrack.Log.ToString()); }

	[Fact]
	public void MatchRunsFromLoadingThroughCountdownToTheResultAndOpensTheNextLevel()
	{
		GameWorld w = RaceTrack.World(GameWorld.Returning(5000));
		w.Tap("MainPanel/font");
		w.Tap("MainPanel/start");
		w.Tap("MapPanel/List/1");
		w.Tap("BuyItemPanel/StarGame");
		Assert.True(w.Client.m_LoadWin.activeSelf);
		Assert.Equal("经典竞速", w.Text("LoadPanel/Panel1/mode"));
		Assert.Equal("城郊公路", w.Text("LoadPanel/Panel1/name"));
		Scene s = RaceTrack.Begin(w);
		Assert.Equal(3, w.Client.m_DialogWin.GetIndex());

		// 倒计时 3 2 1, 然后比赛
		UISprite number = w.Client.m_SceneWin.m_NumberSprite;
		string seen = "";
		// Polls each frame for up to 10 seconds, appending the countdown sprite only when it
		// differs from the last one appended, so a digit shown over many frames adds once and 3,
		// 2, 1 yield "321".
		RaceTrack.Until(w, () => {
			if (number.gameObject.activeSelf && !seen.EndsWith(number.spriteName)) seen += number.spriteName;
			return s.m_eStatus == SceneState.STATUS.RACE;
		}, 10f);
		Assert.Equal("321", seen);
		Assert.False(number.gameObject.activeSelf);

		// 三个金币, 氮气, 导弹箱
		RaceTrack.Until(w, () => Z(s) > 320f);
		Assert.Equal("3", w.Text(HUD + "GoldInfo/text"));
		Assert.Equal("1", w.Text(HUD + "Nitrogen"));
		Assert.Equal("2", w.Text(HUD + "Missle"));
		Assert.Equal("[00FF00]收集3个金币(成功)", w.Text(HUD + "TaskPrompt"));
		// Each use takes one from its count: nitrogen goes 1 to 0 with boost on, missiles 2 to 1
		// with a missile item spawned.
		w.Tap(HUD + "Nitrogen");
		Assert.True(s.m_MyMoto.m_bNitrogenEnable);
		Assert.Equal("0", w.Text(HUD + "Nitrogen"));
		w.Tap(HUD + "Missle");
		Assert.NotNull(s.m_MissleItem);
		Assert.Equal("1", w.Text(HUD + "Missle"));

		// 左右转向
		float x = s.m_MyMoto.m_Obj.transform.position.x;
		// Five frames held and five released move the moto more than 0.3 left; a yaw between 300
		// and 359 degrees is a left turn wrapped below 360.
		w.Press(HUD + "Left/LeftBtn", true);
		w.Step(5);
		w.Press(HUD + "Left/LeftBtn", false);
		w.Step(5);
		Assert.True(s.m_MyMoto.m_Obj.transform.position.x < x - 0.3f);
		float yaw = s.m_MyMoto.m_Obj.transform.eulerAngles.y;
		Assert.InRange(yaw, 300f, 359f);
		// Five frames of right then bring the heading back within 1 degree of straight ahead.
		w.Press(HUD + "Right/RightBtn", true);
		w.Step(5);
		w.Press(HUD + "Right/RightBtn", false);
		w.Step();
		Assert.True(Vector3.Angle(s.m_MyMoto.m_Obj.transform.forward, Vector3.forward) < 1f);
		// 向右倾的车身回正
		Assert.True(RaceTrack.Until(w, () => s.m_MyMoto.m_StateWalk.m_nTick == 2, 2f));
		Assert.Equal(0f, s.m_MyMoto.m_SubObj.transform.localEulerAngles.z);

		// AI摩托沿着车道走, 和玩家一起排名
		for (int i = 0; i < 3; i++)
		{
			// Each AI moto is past z 300 and on the lane its birth entry names, the fourth value
			// being a 1-based index into Host.LANES.
			Assert.True(s.m_MotoList[i].m_Obj.transform.position.z > 300f);
			Assert.Equal(Host.LANES[(int)s.m_Template.m_nAimoto_Birth_Pos[i][3] - 1], s.m_MotoList[i].m_Obj.transform.position.x, 0.01f);
		}
		// The four ranks, sorted, are 1 to 4, so no two motos share a place.
		Assert.Equal(new[] { 1, 2, 3, 4 }, new[] { s.m_nRank, s.m_MotoList[0].m_nRank, s.m_MotoList[1].m_nRank, s.m_MotoList[2].m_nRank }.OrderBy(r => r).ToArray());

		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel")));
		// 第二名: 排名奖励 600*2/3, 加上捡到的金币; 经验; 下一关开启, 体力不扣
		Assert.Equal(8, s.m_MotoEndRank[1]);
		// Second place: 600 × 2 / 3 = 400 plus 3 coins shows as "3+400" and saves 5000 + 403 =
		// 5403; moto item 0's last field goes 0 to 50, level 1 saves as done, level 2 goes from
		// state 2 to 0, and energy stays 10.
		Assert.Equal(2, s.m_nRank);
		Assert.True(s.m_bWin);
		Assert.Equal("[ffffff]排名:[6699ff]第 [00ff00]2 [6699ff]名", w.Text("SceneWin/ResultPanel/Frame/Rank"));
		Assert.Equal("[00ff00]收集3个金币(完成)\n", w.Text("SceneWin/ResultPanel/Frame/condition1"));
		Assert.Equal("[ffffff]完成时间: [6699ff]" + SceneWin.GetFlotString(s.m_fCurrenTime), w.Text("SceneWin/ResultPanel/Frame/time"));
		Assert.Equal("3+400[00ff00](排名奖励)", w.Text("SceneWin/ResultPanel/GetRewardPanel/gold/Label"));
		Assert.Equal(5403, PlayerPrefs.GetInt("moto_currency_gold", 0));
		Assert.Equal("1,2,1,50", PlayerPrefs.GetString("moto_item_0"));
		Assert.StartsWith("2,1,1,", PlayerPrefs.GetString("moto_levelItem1"));
		Assert.StartsWith("3,0,", PlayerPrefs.GetString("moto_levelItem2"));
		Assert.Equal(10, w.Player.m_nPhysical);

		w.Tap("SceneWin/ResultPanel/Frame/next");
		Assert.Equal("UiBuyItemWin", w.Client.m_strCurrentScriptName);
		Assert.Equal(2, w.Client.m_nCurrentMapIndex);
		NoExceptions();
	}

	[Fact]
	public void BattleIsPausedAndFoughtToTheResultAndExits()
	{
		GameWorld w = RaceTrack.World(RaceTrack.Player(5000, 3));
		Scene s = RaceTrack.Start(w, 2);
		Assert.Equal("目标:击杀1人到达终点", w.Text(HUD + "target/text"));
		Assert.Equal("0/1", w.Text(HUD + "KillInfo/text"));

		// 暂停: 比赛不走; 继续
		RaceTrack.Until(w, () => Z(s) > 200f);
		// While paused, one second of frames leaves both z and race time unchanged; continue
		// starts the moto moving again.
		w.Tap(HUD + "Interrupt");
		Assert.True(w.Active("SceneWin/PasePanel"));
		float z = Z(s), t = s.m_fCurrenTime;
		w.Wait(1f);
		Assert.Equal(z, Z(s));
		Assert.Equal(t, s.m_fCurrenTime);
		w.Tap("SceneWin/PasePanel/continue");
		Assert.False(w.Active("SceneWin/PasePanel"));
		Assert.True(Z(s) > z);

		// 对手追上来互砍; 路程七成时还没击杀, 一击必杀的提议出现, 不要
		RaceTrack.Until(w, () => w.Client.m_ReviveWin.gameObject.activeSelf);
		Assert.Equal("花费3000金币购买一击必杀", w.Text("RevivePanel/LabDescription"));
		w.Tap("RevivePanel/BtnUnRevive");
		Assert.False(w.Client.m_SceneWin.m_bIsPase);
		AiMotoDeath foe = s.m_AiMotoDeathList[0];
		RaceTrack.Until(w, () => s.m_nKill_Num == 1);
		// The extra 0.2 seconds lets the foe reach DEATH after the kill count turns 1; the fight
		// left the player at 75 hp.
		w.Wait(0.2f);
		Assert.Equal(AiMotoDeathState.STATUS.DEATH, foe.m_eStatus);
		Assert.Equal(75, s.m_MyMoto.m_nHp);
		Assert.Equal("75%", w.Text(HUD + "HpBar/text"));
		Assert.Equal("1/1", w.Text(HUD + "KillInfo/text"));

		// 一个击杀: 第三名, 800/3 加一个金币; 下一关开启
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel")));
		// One kill gives third place: 800 / 3 = 266 in integers plus one coin, so 5000 + 267 =
		// 5267; level 3's saved state turns 0.
		Assert.Equal(3, s.m_nRank);
		Assert.Equal("[6699ff]恭喜您完成[00ff00]1[6699ff]个击杀", w.Text("SceneWin/ResultPanel/Frame/Rank"));
		Assert.Equal("[00ff00]死亡不超过1次(完成)\n", w.Text("SceneWin/ResultPanel/Frame/condition1"));
		Assert.Equal(5267, w.Player.m_nGold);
		Assert.StartsWith("4,0,", PlayerPrefs.GetString("moto_levelItem3"));

		w.Tap("SceneWin/ResultPanel/Frame/exit");
		Assert.Equal("UIProperty", w.Client.m_strCurrentScriptName);
		Assert.False(w.Client.m_Camera.transform.parent.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void TimeRaceEjectsACarUnderShieldIsTimedAndRestartsThenExitsForEnergy()
	{
		GameWorld w = RaceTrack.World(RaceTrack.Player(5000, 4));
		Scene s = RaceTrack.Start(w, 3);
		Assert.Equal("目标:100秒到达终点", w.Text(HUD + "target/text"));

		// 护盾开着时擦到第二车道的汽车, 汽车被撞飞
		Car car = s.m_CarList[1];
		// Waits for the shield, then for car 1 to be ejected; the shield is still on, a second
		// later the car is above y 5, hp is still 100, car 0 drives on and the timer reads
		// 00:1x.xx.
		RaceTrack.Until(w, () => s.m_MyMoto.m_bShield);
		RaceTrack.Until(w, () => car.m_eStatus == CarState.STATUS.EJECT, 10f);
		Assert.True(s.m_MyMoto.m_bShield);
		w.Wait(1f);
		Assert.True(car.m_Obj.transform.position.y > 5f);
		Assert.Equal(100, s.m_MyMoto.m_nHp);
		Assert.Equal(CarState.STATUS.WALK, s.m_CarList[0].m_eStatus);
		Assert.Matches("^00:1[0-9]\\.[0-9]{2}$", w.Text(HUD + "time"));

		// 最后一段一直按着左: 路和终点线一样宽, 照样冲线
		RaceTrack.Until(w, () => Z(s) > 1350f);
		w.Press(HUD + "Left/LeftBtn", true);
		// 60 秒内到终点: 第一名 700, 加一个金币; 没撞路障; 最后一关没有下一关
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel")));
		w.Press(HUD + "Left/LeftBtn", false);
		// Under 60 seconds is first place: 700 plus one coin, 5000 + 701 = 5701; next is hidden
		// and the experience label reads 60.
		Assert.True(s.m_fCurrenTime < 60f);
		Assert.Equal(1, s.m_nRank);
		Assert.Equal("[ffffff]排名:[6699ff]第 [00ff00] 1 [6699ff]名", w.Text("SceneWin/ResultPanel/Frame/Rank"));
		Assert.Equal("[00ff00]不撞到路障(完成)\n", w.Text("SceneWin/ResultPanel/Frame/condition1"));
		Assert.Equal(5701, w.Player.m_nGold);
		Assert.False(w.Active("SceneWin/ResultPanel/Frame/next"));
		Assert.Equal("60", w.Text("SceneWin/ResultPanel/GetRewardPanel/Exp/Label"));

		// 再来一次: 回到道具商店, 同一关重新开始; 中途暂停退出扣一点体力
		w.Tap("SceneWin/ResultPanel/Frame/restart");
		Assert.Equal("UiBuyItemWin", w.Client.m_strCurrentScriptName);
		w.Tap("BuyItemPanel/StarGame");
		s = RaceTrack.Begin(w);
		Assert.Equal(4, s.m_Template.m_nId);
		Assert.Equal(7, s.m_ItemList.Count);
		RaceTrack.Until(w, () => Z(s) > 100f);
		w.Tap(HUD + "Interrupt");
		w.Tap("SceneWin/PasePanel/Exit");
		Assert.Equal(9, w.Player.m_nPhysical);
		Assert.Equal("UIProperty", w.Client.m_strCurrentScriptName);
		NoExceptions();
	}

	[Fact]
	public void TutorialRaceIsWonAndMarksTheTutorialDone()
	{
		// A world with no prefs is a new player, so the tutorial race starts and has no pause
		// button.
		GameWorld w = RaceTrack.World();
		Scene s = RaceTrack.StartTutorial(w);
		Assert.Equal((int)SceneState.TYPE.GUILD, s.m_Template.m_nType);
		Assert.False(w.Active(HUD + "Interrupt"));
		int nGold = w.Player.m_nGold;

		// 每个提示等一下再点
		UITutorial tutorial = w.Client.m_Tutorial;
		// Until returning false on timeout ends the loop; otherwise each pause is a tutorial hint,
		// answered by waiting 0.6 seconds and tapping the hint background, until the scene reaches
		// END.
		while (RaceTrack.Until(w, () => w.Client.m_SceneWin.m_bIsPase || s.m_eStatus == SceneState.STATUS.END) && s.m_eStatus != SceneState.STATUS.END)
		{
			w.Wait(0.6f);
			w.Tap("TutorialPanel/BtnBgObj");
		}
		Assert.Equal(7, tutorial.m_StepCount);
		Assert.Equal(1, s.m_nKill_Num);

		// 教程总是第一名: 1000 金币, 100 经验 (升到2级); 退出后教程完成
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel")));
		Assert.Equal(1, s.m_nRank);
		Assert.Equal("[ffffff]排名:[6699ff]第 [00ff00]1 [6699ff]名", w.Text("SceneWin/ResultPanel/Frame/Rank"));
		// The tutorial gives 1000 gold and raises moto 0 to level 2; restart and next are hidden.
		Assert.Equal(nGold + 1000, w.Player.m_nGold);
		Assert.Equal(2, w.Player.m_lMotoItems[0].m_nLevel);
		Assert.False(w.Active("SceneWin/ResultPanel/Frame/restart"));
		Assert.False(w.Active("SceneWin/ResultPanel/Frame/next"));
		// Level 0 saves as done and level 1 as open; exit saves the tutorial index as 1 and the
		// main window starts the upgrade part.
		Assert.StartsWith("1,1,1,", PlayerPrefs.GetString("moto_levelItem0"));
		Assert.StartsWith("2,0,", PlayerPrefs.GetString("moto_levelItem1"));
		w.Tap("SceneWin/ResultPanel/Frame/exit");
		Assert.Equal(1, PlayerPrefs.GetInt("moto_tutroial_index", 0));
		Assert.Equal("MainWin", w.Client.m_strCurrentScriptName);
		Assert.Equal("点击强化，进入升级界面", w.Dialog());
		NoExceptions();
	}

	// 一关比赛刚开始跑 (教程之后的玩家, 5000 金币, 10 体力, 四关都开着)
	static Scene Racing(int nIndex, out GameWorld w)
	{
		// Until waits up to 10 seconds for RACE, so callers act on a running race.
		w = RaceTrack.World(RaceTrack.Player(5000, 4));
		Scene s = RaceTrack.Start(w, nIndex);
		RaceTrack.Until(w, () => s.m_eStatus == SceneState.STATUS.RACE, 10f);
		return s;
	}

	[Fact]
	public void MotosAreRankedByTheDistanceTheyHaveRun()
	{
		GameWorld w;
		Scene s = Racing(1, out w);
		// AI distances 500, 300 and 100 with the player at 400 put the player second and the AIs
		// first, third and fourth.
		s.m_MotoList[0].m_nSceneDistance = 500f;
		s.m_MotoList[1].m_nSceneDistance = 300f;
		s.m_MotoList[2].m_nSceneDistance = 100f;
		s.m_MyMoto.m_nSceneDistance = 400f;
		Assert.Equal(2, s.MotoCurrentRank());
		Assert.Equal(new[] { 1, 3, 4 }, s.m_MotoList.Select(m => m.m_nRank).ToArray());
	}

	// 模式按钮换成重力感应: 手机向左倾, 摩托向左转; 下一场比赛还是重力感应, 照样能转; 再按换回按钮
	[Fact]
	public void TheModeButtonSwitchesToTiltSteering()
	{
		GameWorld w;
		Scene s = Racing(1, out w);
		// Mode switches to tilt; on the second pass a fresh world is built and tilt must still
		// steer, since Comm.DIR_MODE outlives the world; a −0.5 x tilt held one second moves the
		// moto more than 0.3 left, and the last Mode tap, on the new world, sets it back to
		// BUTTON.
		w.Tap(HUD + "Mode");
		for (int i = 0; i < 2; i++)
		{
			if (i == 1) s = Racing(1, out w);
			float x = s.m_MyMoto.m_Obj.transform.position.x;
			Input.SetAcceleration(new Vector3(-0.5f, 0f, 0f));
			w.Wait(1f);
			Input.SetAcceleration(Vector3.zero);
			Assert.True(s.m_MyMoto.m_Obj.transform.position.x < x - 0.3f);
		}
		w.Tap(HUD + "Mode");
		Assert.Equal((uint)SceneWin.DIRECT.BUTTON, Comm.DIR_MODE);
	}

	// 反向行驶到第1个路点 (当前路点 0), 再走一秒: 离开了那里
	static bool GoesOnFromPointOne(Transform t, Vector3[] path, Action<float> forward)
	{
		// Ten steps of 0.1 seconds make the one second; passing needs z more than 1 beyond point
		// 1.
		t.position = path[1];
		for (int i = 0; i < 10; i++) forward(0.1f);
		return t.position.z > path[1].z + 1f;
	}

	// 反向行驶的汽车和AI摩托过了路线起点绕到末尾接着走; AI摩托在路线末尾追上玩家时找的路点不越界
	[Fact]
	public void RidersGoingBackwardWrapToTheEndOfTheirPath()
	{
		GameWorld w;
		Scene s = Racing(3, out w);
		Car car = s.m_CarList[0];
		car.m_nRoadDir = -1;
		car.m_nCurrentPos = 0;
		Assert.True(GoesOnFromPointOne(car.m_Obj.transform, car.m_PathList, car.Forward));

		s = Racing(2, out w);
		AiMotoDeath foe = s.m_AiMotoDeathList[0];
		foe.m_nRoadDir = -1;
		foe.m_nCurrentPos = 0;
		Assert.True(GoesOnFromPointOne(foe.m_Obj.transform, foe.m_PathList, foe.Forward));
		int nLast = foe.m_PathList.Length - 1;
		// From the second-to-last index, the nearest point to the last point must come back as the
		// last index.
		foe.m_nCurrentPos = nLast - 1;
		Assert.Equal(nLast, foe.GetNearestPosFromPath(foe.m_PathList[nLast]));
	}

	// 落后的AI摩托加速 (最多三辆同时); 加速后减速回来, 加速名额也还回来
	[Fact]
	public void AnAiMotoGivesBackItsBoostWhenItSlowsDown()
	{
		GameWorld w;
		Scene s = Racing(1, out w);
		AiMoto moto = s.m_MotoList[0];
		// The flag is cleared first so SpeedFlag(1) takes a fresh boost slot, raising the scene's
		// count by one.
		moto.m_nSpeedFlag = 0;
		int nCount = s.m_nAddSpeedCount;
		moto.SpeedFlag(1);
		Assert.Equal(nCount + 1, s.m_nAddSpeedCount);
		// At 2 above base speed, up to 30 frames run until the flag drops, and the slot count goes
		// back.
		moto.m_nCurrentSpeed = moto.m_nSpeed + 2f;
		for (int i = 0; i < 30 && moto.m_nSpeedFlag == 1; i++) moto.Update(Host.FRAME);
		Assert.Equal(0, moto.m_nSpeedFlag);
		Assert.Equal(nCount, s.m_nAddSpeedCount);
	}

	// 扔出武器: 武器从摩托上飞向目标对手, 打中后目标清空, 道具消失
	[Fact]
	public void AThrownWeaponFliesToTheTargetAndHitsIt()
	{
		GameWorld w;
		Scene s = Racing(2, out w);
		Item item = s.m_ItemList.Find(it => it.m_Obj != null);
		s.m_MyMoto.m_TargetMoto = s.m_AiMotoDeathList[0];
		item.ChangeToThrowWeapons();
		Assert.True(item.m_Obj.activeSelf);
		// Up to 300 steps of 0.1 seconds, 30 seconds in all, for the item to reach DEATH.
		for (int i = 0; i < 300 && item.m_eStatus != ItemState.STATUS.DEATH; i++) item.Update(0.1f);
		Assert.Equal(ItemState.STATUS.DEATH, item.m_eStatus);
		Assert.Null(s.m_MyMoto.m_TargetMoto);
		Assert.False(item.m_Obj.activeSelf);
	}

	// 同一帧里的两次伤害只扣一次血; 无敌时间过后才再扣
	[Fact]
	public void TwoHitsInOneFrameTakeHpOnce()
	{
		GameWorld w;
		Scene s = Racing(1, out w);
		int nHp = s.m_MyMoto.m_nHp;
		// Two −10 hits in a row drop hp by 10 only; after 0.6 seconds one more −10 lands.
		s.m_MyMoto.SetHP(-10);
		s.m_MyMoto.SetHP(-10);
		Assert.Equal(nHp - 10, s.m_MyMoto.m_nHp);
		w.Wait(0.6f);
		nHp = s.m_MyMoto.m_nHp;
		s.m_MyMoto.SetHP(-10);
		Assert.Equal(nHp - 10, s.m_MyMoto.m_nHp);
	}

	// 导弹打中的路障看得见地闪几下, 一秒内消失; 吸过来的金币在每秒60帧时也按走过的时间飞
	[Fact]
	public void ABreachedBlockAndAnAttractedCoinKeepTheirTime()
	{
		GameWorld w;
		Scene s = Racing(3, out w);
		Item block = (Item)s.m_BreachList[0];
		// Right after breaching, the block is still visible; 30 frames at Host.FRAME end with it
		// in DEATH.
		block.ChangeToBreach();
		Assert.True(block.m_Obj.activeSelf);
		for (int i = 0; i < 30; i++) block.Update(Host.FRAME);
		Assert.Equal(ItemState.STATUS.DEATH, block.m_eStatus);

		// A live coin, template id 1, is put 20 units ahead of the player and attracted; four
		// updates of 1/60 second must move it more than 2 units.
		Item gold = s.m_ItemList.Find(it => it != null && it.m_Template.m_nId == 1 && it.m_eStatus != ItemState.STATUS.DEATH);
		Vector3 pos = s.m_MyMoto.m_Obj.transform.localPosition + new Vector3(0f, 0f, 20f);
		gold.m_Obj.transform.localPosition = pos;
		gold.ChangeToGoldAttrace(1);
		for (int i = 0; i < 4; i++) gold.Update(1f / 60f);
		Assert.True(Vector3.Distance(pos, gold.m_Obj.transform.localPosition) > 2f);
	}

	// 结束时各模式的名次与奖励: 竞速按冲线名次, 生存按击杀数, 障碍按用时, 教程总是第一; 死了是第四
	[Theory]
	[InlineData(1, 2, 0, 0f, 100, 2, 400)]
	[InlineData(1, 4, 0, 0f, 100, 4, 0)]
	[InlineData(1, 1, 0, 0f, 0, 4, 0)]
	[InlineData(2, 0, 3, 0f, 100, 1, 800)]
	[InlineData(2, 0, 2, 0f, 100, 2, 533)]
	[InlineData(2, 0, 1, 0f, 100, 3, 266)]
	[InlineData(2, 0, 0, 0f, 100, 4, 0)]
	[InlineData(2, 0, 3, 0f, 0, 4, 0)]
	[InlineData(3, 0, 0, 70.5f, 100, 2, 466)]
	[InlineData(3, 0, 0, 30f, 0, 4, 0)]
	[InlineData(3, 0, 0, 130f, 100, 4, 0)]
	[InlineData(0, 0, 0, 0f, 100, 1, 1000)]
	public void EndGivesEachModeItsRankAndReward(int nIndex, int nFinish, int nKills, float fTime, int nHp, int nRank, int nCoin)
	{
		// Rows traced: race finish 2 gives rank 2 and 600 × 2 / 3 = 400, finish 4 or hp 0 gives 4
		// and 0; battle kills 3, 2, 1 give ranks 1, 2, 3 and 800, 533, 266, no kills or hp 0 give
		// 4; time 70.5 s gives 2 and 466, 130 s or hp 0 gives 4; tutorial gives 1 and 1000.
		GameWorld w;
		Scene s = Racing(nIndex, out w);
		// Three coins collected, so every row adds 3 to the gold.
		s.m_MotoGetItems[(int)Comm.ITEM.GOLD] = 3;
		s.m_nRank = nFinish;
		s.m_nKill_Num = nKills;
		if (fTime > 0f) s.m_fCurrenTime = fTime;
		s.m_MyMoto.m_nHp = nHp;
		s.ChangeToEnd();
		w.Step();
		Assert.Equal(nRank, s.m_nRank);
		Assert.Equal(5000 + nCoin + 3, w.Player.m_nGold);
		Assert.Equal(nRank <= 3, s.m_bWin);
		// A place of 1 to 3 wins, keeps energy at 10 and saves the level as state 1; rank 4 loses
		// one energy and saves state 3.
		Assert.Equal(nRank <= 3 ? 10 : 9, w.Player.m_nPhysical);
		Assert.Equal(nRank <= 3 ? 1 : 3, w.Player.m_lLevelItems[nIndex].m_nState);
		Assert.Equal(nRank <= 3 ? "win" : "fail", w.Active("SceneWin/ResultPanel/Frame/win") ? "win" : "fail");
	}

	// 任务没完成: 名次照算, 但这一关算失败: 不算完成, 不开下一关, 扣体力, 没有经验
	[Theory]
	[InlineData(1, 1, 2, "[ff0000]收集3个金币(失败)\n")]
	[InlineData(3, 9, 1, "[ff0000]不撞到路障(失败)\n")]
	[InlineData(2, 0, 2, "[ff0000]死亡不超过1次(失败)\n")]
	public void AFailedTaskLosesTheLevel(int nIndex, int nItem, int nCount, string strTask)
	{
		GameWorld w;
		Scene s = Racing(nIndex, out w);
		// First place with 3 kills, but the task is broken: 2 coins of the 3 needed, item 9
		// counted once against the block rule, or two deaths.
		s.m_nRank = 1;
		s.m_nKill_Num = 3;
		if (nItem > 0) s.m_MotoGetItems[nItem] = nCount;
		else s.m_MyMoto.m_nDieCount = nCount;
		s.ChangeToEnd();
		w.Step();
		Assert.Equal(1, s.m_nRank);
		Assert.False(s.m_bWin);
		// The rank is kept, yet the level is lost: the task shows failed, the experience label
		// reads 1 with none added to moto 0, energy is 9, state 3 and finish flag 0.
		Assert.Equal(strTask, w.Text("SceneWin/ResultPanel/Frame/condition1"));
		Assert.True(w.Active("SceneWin/ResultPanel/Frame/fail"));
		Assert.Equal("1", w.Text("SceneWin/ResultPanel/GetRewardPanel/Exp/Label"));
		Assert.Equal(0, w.Player.m_lMotoItems[0].m_nExperience);
		Assert.Equal(9, w.Player.m_nPhysical);
		Assert.Equal(3, w.Player.m_lLevelItems[nIndex].m_nState);
		Assert.Equal(0, w.Player.m_lLevelItems[nIndex].m_nFinishFlag);
	}
}
