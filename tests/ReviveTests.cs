// The in-race offers of UIRevive (revive, nitrogen, one hit) and the tutorial race of UITutorial.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the in-race offer window in whole races played through the UI. Each test builds a fresh
/// GameWorld from player prefs and starts a level with RaceTrack's menu taps. It then steps frames
/// with RaceTrack.Until until an offer, a pause or the result panel shows. RevivePanel carries the
/// revive, nitrogen and one-hit offers, so Offer only tells that some offer is open and the
/// description label tells which. Assertions read the scene, the player, PlayerPrefs and HUD
/// labels, and every test ends by checking that the console log RaceTrack captured holds no
/// exception text.
/// </summary>
public class ReviveTests
{
	const string HUD = "SceneWin/BattleWin/";

	/// <summary>
	/// Forward progress is the z position of the player's moto, so distance checks and "stood
	/// still" checks compare this value.
	/// </summary>
	static float Z(Scene s) { return s.m_MyMoto.m_Obj.transform.position.z; }

	static bool Offer(GameWorld w) { return w.Client.m_ReviveWin.gameObject.activeSelf; }

	// 生存模式: 路程七成时的一击必杀提议不要; 只剩 10 点血, 被对手砍死
	static Scene DieInBattle(GameWorld w)
	{
		Scene s = RaceTrack.Start(w, 2);
		// The first offer in this level comes at seven tenths of the road, before any death, so it
		// has to be declined before the revive offer can appear.
		RaceTrack.Until(w, () => Offer(w));
		w.Tap("RevivePanel/BtnUnRevive");
		// With 10 hp an opponent's hit drains the moto to 0, which raises the second offer.
		s.m_MyMoto.m_nHp = 10;
		Assert.True(RaceTrack.Until(w, () => Offer(w)));
		Assert.Equal(0, s.m_MyMoto.m_nHp);
		Assert.True(w.Client.m_SceneWin.m_bIsPase);
		Assert.Equal("花费3000金币复活", w.Text("RevivePanel/LabDescription"));
		return s;
	}

	[Fact]
	public void DeathOffersReviveWhichGoldPaysForAndTheRaceGoesOn()
	{
		GameWorld w = RaceTrack.World(RaceTrack.Player(5000, 3));
		Scene s = DieInBattle(w);
		// The price label stays empty when gold covers the cost, and shows a billing price
		// otherwise, as in the next test.
		Assert.Equal("", w.Text("RevivePanel/LabPrice"));
		float z = Z(s);
		w.Tap("RevivePanel/BtnRevive");
		Assert.Equal(100, s.m_MyMoto.m_nHp);
		// 5000 gold minus the 3000 revive cost leaves 2000.
		Assert.Equal(2000, PlayerPrefs.GetInt("moto_currency_gold", 0));
		Assert.Equal("100%", w.Text(HUD + "HpBar/text"));
		// The button hides while the countdown text runs from 3 down: 3 at 0.2 s and 1 at 2.2 s.
		Assert.False(w.Active("RevivePanel/BtnRevive"));
		w.Wait(0.2f);
		Assert.Equal("准备开始\n3", w.Text("RevivePanel/LabDescription"));
		w.Wait(2f);
		Assert.Equal("准备开始\n1", w.Text("RevivePanel/LabDescription"));
		// The moto holds its place through the countdown and only moves once the panel closes.
		Assert.Equal(z, Z(s));
		RaceTrack.Until(w, () => !Offer(w), 3f);
		Assert.False(w.Client.m_SceneWin.m_bIsPase);
		w.Wait(1f);
		Assert.True(Z(s) > z + 30f);
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel")));
		Assert.Equal(0, s.m_MyMoto.m_nDieCount);
		// A finished race after a revive keeps physical at 10, while the lost races below end with
		// 9.
		Assert.Equal(10, w.Player.m_nPhysical);
		Assert.DoesNotContain("Exception", RaceTrack.Log.ToString());
	}

	[Fact]
	public void WithoutGoldReviveGoesToBillingUnpaidAndDecliningLosesTheRace()
	{
		GameWorld w = RaceTrack.World(RaceTrack.Player(1000, 3));
		Scene s = DieInBattle(w);
		Assert.Equal("2元3000金币", w.Text("RevivePanel/LabPrice"));
		// Gold is short, so the tap goes to billing, which reports unpaid here; gold, hp and the
		// pause are left as they were.
		w.Tap("RevivePanel/BtnRevive");
		Assert.True(w.Active("PromptWin"));
		Assert.Equal("支付失败", w.Text("PromptWin/text"));
		Assert.True(Offer(w));
		Assert.True(w.Active("RevivePanel/BtnRevive"));
		Assert.Equal(0, s.m_MyMoto.m_nHp);
		Assert.True(w.Client.m_SceneWin.m_bIsPase);
		Assert.Equal(1000, w.Player.m_nGold);

		w.Tap("RevivePanel/BtnUnRevive");
		Assert.False(Offer(w));
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel"), 3f));
		// Declining ends the race in last place with one death recorded.
		Assert.Equal(4, s.m_nRank);
		Assert.False(s.m_bWin);
		Assert.Equal(1, s.m_MyMoto.m_nDieCount);
		Assert.Equal("[ff0000]还差[00ff00]1[ff0000]个击杀，请再接再厉", w.Text("SceneWin/ResultPanel/Frame/Rank"));
		Assert.Equal(9, w.Player.m_nPhysical);
		Assert.Equal(3, w.Player.m_lLevelItems[2].m_nState);
		Assert.DoesNotContain("Exception", RaceTrack.Log.ToString());
	}

	// 经典竞速没有复活: 血掉光摩托就停下, 比赛失败
	[Fact]
	public void DeathInAMatchStopsTheMotoAndLosesTheRace()
	{
		GameWorld w = RaceTrack.World(RaceTrack.Player(5000, 4));
		Scene s = RaceTrack.Start(w, 1);
		RaceTrack.Until(w, () => Z(s) > 200f);
		// Passing the negated current hp drops it to exactly zero.
		s.m_MyMoto.SetHP(-s.m_MyMoto.m_nHp);
		Assert.Equal(MyMotoState.STATUS.DEATH, s.m_MyMoto.m_eStatus);
		Assert.False(Offer(w));
		float z = Z(s);
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel"), 3f));
		// Without a revive the moto stays within half a metre of where it died.
		Assert.Equal(z, Z(s), 0.5f);
		Assert.Equal(4, s.m_nRank);
		Assert.False(s.m_bWin);
		Assert.Equal(9, w.Player.m_nPhysical);
		Assert.DoesNotContain("Exception", RaceTrack.Log.ToString());
	}

	// 路程七成时落后: 竞速第三名以后给氮气x3, 生存没有击杀给一击必杀; 金币够就买下, 倒数后继续
	[Fact]
	public void TheRoadGaugeOffersNitrogenOrAOneHitKillForGold()
	{
		GameWorld w = RaceTrack.World(GameWorld.Returning(7000));
		Scene s = RaceTrack.Start(w, 1);
		Assert.True(RaceTrack.Until(w, () => Offer(w)));
		Assert.True(s.m_nRank >= 3);
		Assert.True(Z(s) > 1000f);
		Assert.Equal("花费6000金币购买氮气x3", w.Text("RevivePanel/LabDescription"));
		Assert.Equal("", w.Text("RevivePanel/LabPrice"));
		Assert.Equal("1", w.Text(HUD + "Nitrogen"));
		w.Tap("RevivePanel/BtnRevive");
		// The nitrogen count goes from 1 to 4 and 7000 gold drops to 1000.
		Assert.Equal("4", w.Text(HUD + "Nitrogen"));
		Assert.Equal(1000, w.Player.m_nGold);
		Assert.Equal(3, PlayerPrefs.GetInt("moto_items_count_ 3", 0));
		RaceTrack.Until(w, () => !Offer(w), 4f);
		Assert.False(w.Client.m_SceneWin.m_bIsPase);

		// A fresh world with only 5000 gold tries the survival level, where no kills yet brings
		// the one-hit offer.
		w = RaceTrack.World(RaceTrack.Player(5000, 3));
		s = RaceTrack.Start(w, 2);
		Assert.True(RaceTrack.Until(w, () => Offer(w)));
		Assert.Equal(0, s.m_nKill_Num);
		Assert.Equal("花费3000金币购买一击必杀", w.Text("RevivePanel/LabDescription"));
		w.Tap("RevivePanel/BtnRevive");
		Assert.Equal(1000, s.m_MyMoto.BuffATK);
		Assert.Equal(2000, w.Player.m_nGold);
		RaceTrack.Until(w, () => !Offer(w), 4f);
		AiMotoDeath foe = s.m_AiMotoDeathList[0];
		Assert.Equal(75, foe.m_nHp);
		Assert.True(RaceTrack.Until(w, () => s.m_nKill_Num == 1));
		// The killing hit takes 25 plus the bought 1000, leaving 75 - 25 - 1000 = -950.
		Assert.Equal(75 - 25 - 1000, foe.m_nHp);
		Assert.DoesNotContain("Exception", RaceTrack.Log.ToString());
	}

	// 新玩家第一次开始就是教程比赛: 过每个路标时暂停出提示, 等玩家点了才继续
	[Fact]
	public void TheTutorialRacePromptsEachStepAtItsMarkAndWaitsForTheTap()
	{
		GameWorld w = RaceTrack.World();
		Scene s = RaceTrack.StartTutorial(w);
		string[] prompts = { "按住下侧左右方向按钮，向左右转向", "获取氮气可以自主加速", "点击下侧加速按钮使用氮气加速",
			"接近对手对其发起攻击", "获取导弹后可以自主发射攻击对手", "点击下侧导弹按钮发射导弹", "获取医疗包可以恢复生命" };
		// 路标 (提示"接近对手"时摩托被放到对手身后 8 米)
		float[] marks = { 108f, 440f, 452f, 0f, 896f, 906f, 1380f };
		// The control each prompt waits for; plain prompts close with a tap on their background.
		string[] taps = { "LeftBtn(Clone)", "BtnBgObj", "Nitrogen(Clone)", "BtnBgObj", "BtnBgObj", "Missle(Clone)", "BtnBgObj" };
		for (int i = 0; i < prompts.Length; i++)
		{
			Assert.True(RaceTrack.Until(w, () => w.Client.m_SceneWin.m_bIsPase));
			Assert.Equal(prompts[i], w.Dialog());
			Assert.Equal(i, w.Client.m_Tutorial.m_StepCount);
			float z = Z(s);
			// Step 3 is checked against the foe's position instead of a fixed mark.
			if (i == 3) Assert.Equal(s.m_AiMotoDeathList[0].m_Obj.transform.position.z - 8f, z, 0.01f);
			else Assert.InRange(z, marks[i], marks[i] + 20f);
			w.Wait(2f);
			// The race stays paused: no movement during two seconds of waiting.
			Assert.Equal(z, Z(s));
			w.Tap("TutorialPanel/" + taps[i]);
			Assert.False(w.Client.m_SceneWin.m_bIsPase);
			if (i == 2) Assert.True(s.m_MyMoto.m_bNitrogenEnable);
			if (i == 3) Assert.True(RaceTrack.Until(w, () => s.m_nKill_Num == 1, 2f));
			if (i == 5) Assert.Equal(MyMotoSecondState.STATUS.ATTACK_MISSILE, s.m_MyMoto.m_eSecondStatus);
		}
		Assert.Equal(0, s.m_nGameNitrogen);
		Assert.Equal(1, s.m_MotoGetItems[14]);
		Assert.True(RaceTrack.Until(w, () => w.Active("SceneWin/ResultPanel")));
		Assert.DoesNotContain("Exception", RaceTrack.Log.ToString());
	}
}
