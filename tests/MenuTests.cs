// The menu jobs, played through the host's scene as a player taps them.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Each call gives a new prefs file name in the temp folder, so one test can build a second
	/// GameWorld on the same file and read back what the first one saved; the tests delete the file
	/// at the end.
	/// </summary>
	static string TempFile()
	{
		return Path.Combine(Path.GetTempPath(), "moto-" + Guid.NewGuid().ToString("N") + ".prefs");
	}

	[Fact]
	public void NewPlayerStartShowsMenuAndTheFreeGiftOnce()
	{
		string file = TempFile();
		// Opening the file inside the prefs action runs it before the host starts, so the world
		// loads from this file.
		GameWorld w = new GameWorld(() => PlayerPrefs.Open(file));
		Assert.False(w.Client.m_LoadWin.activeSelf);
		Assert.Equal(-Screen.width * 0.5f, w.Client.m_nLeft);
		Assert.Equal("0", w.Text("UIPublicPanel/Info/gold"));
		Assert.Equal("0/10", w.Text("UIPublicPanel/Info/Physical/count"));
		w.Wait(1.1f);
		// After 1.1 seconds the energy countdown shows minutes 04 or 05 and two-digit seconds.
		Assert.Matches("^0[45]:[0-5][0-9]$", w.Text("UIPublicPanel/Info/Physical/time"));
		MotoTemplate moto = w.Player.GetCurrentTemplate();
		Assert.Equal(moto.m_strName, w.Text("UIPublicPanel/Info/name"));
		Assert.StartsWith(moto.m_strDes, w.Text("MainPanel/MotoDes"));

		// 免费大礼包: 体力x1, 金币x1000
		Assert.True(w.Active("UIPublicPanel/GiftInfo2"));
		Assert.Equal("免费大礼包", w.Text("UIPublicPanel/GiftInfo2/Info/name"));
		// Taking the free gift adds to the zero gold and energy shown above, so gold becomes 1000
		// and energy 1.
		w.Tap("UIPublicPanel/GiftInfo2/Info/Buy");
		Assert.False(w.Active("UIPublicPanel/GiftInfo2"));
		Assert.Equal(1000, w.Player.m_nGold);
		Assert.Equal(1, w.Player.m_nPhysical);

		// A second world on the same file sees the gift as taken: its panel stays hidden and the
		// 1000 gold was kept.
		w = new GameWorld(() => PlayerPrefs.Open(file));
		Assert.False(w.Active("UIPublicPanel/GiftInfo2"));
		Assert.Equal(1000, w.Player.m_nGold);
		File.Delete(file);
	}

	[Fact]
	public void MotosAreBrowsedAndUnlockedWithGold()
	{
		string file = TempFile();
		// The returning player is written into the freshly opened file, so the later reload starts
		// from that progress.
		GameWorld w = new GameWorld(() => { PlayerPrefs.Open(file); GameWorld.Returning(2500)(); });
		// 教程后的玩家先看到下一辆待解锁的摩托
		MotoTemplate moto = w.Client.m_MotoTemplateManager.GetTemplate(2);
		Assert.Equal(moto.m_strName, w.Text("UIPublicPanel/Info/name"));
		Assert.Equal(moto.m_nDiamond_Price + "解锁", w.Text("MainPanel/lock"));
		w.Tap("MainPanel/back");
		Assert.Equal(w.Client.m_MotoTemplateManager.GetTemplate(3).m_strName, w.Text("UIPublicPanel/Info/name"));
		w.Tap("MainPanel/font");

		// 金币不足: 弹出补足差额的金币礼包
		w.Player.m_nGold = moto.m_nDiamond_Price - 1;
		// One gold short, unlocking opens gift type 19 with gift template 12, and the moto item
		// stays in state 0.
		w.Tap("MainPanel/lock");
		Assert.Equal(19, w.Client.m_PublicWin.m_nGiftType);
		Assert.Equal(12, w.Client.m_PublicWin.m_nGiftTemplate.m_nId);
		Assert.Equal(0, w.Player.m_lMotoItems[1].m_nState);
		w.Tap("UIPublicPanel/GoldGift/Info/Close");

		w.Player.m_nGold = moto.m_nDiamond_Price + 100;
		// With 100 gold above the price, unlocking leaves exactly 100, sets the item's state to 2
		// and shows the start button.
		w.Tap("MainPanel/lock");
		Assert.Equal(100, w.Player.m_nGold);
		Assert.Equal(2, w.Player.m_lMotoItems[1].m_nState);
		Assert.True(w.Client.m_MainWin.m_StarBtn.activeSelf);

		// After reload the saved gold and current moto index 1 are read back, and the info panel
		// shows template 3.
		w = new GameWorld(() => PlayerPrefs.Open(file));
		Assert.Equal(100, w.Player.m_nGold);
		Assert.Equal(1, w.Player.m_nCurrentMotoIndex);
		Assert.Equal(w.Client.m_MotoTemplateManager.GetTemplate(3).m_strName, w.Text("UIPublicPanel/Info/name"));
		File.Delete(file);
	}

	[Theory]
	[InlineData(3000, 12)]
	[InlineData(30000, 11)]
	[InlineData(80000, 10)]
	[InlineData(80001, 14)]
	public void UnlockShortfallPicksTheGoldPack(int nShortfall, int nGiftId)
	{
		// Gold is set to the price minus the shortfall, so it may be negative; a shortfall of 3000
		// gives gift 12, 30000 gives 11, exactly 80000 still gives 10, and one more gives 14.
		GameWorld w = new GameWorld(GameWorld.Returning(0));
		w.Player.m_nGold = w.Player.m_lMotoItems[1].m_nTemplate.m_nDiamond_Price - nShortfall;
		w.Tap("MainPanel/lock");
		Assert.Equal(nGiftId, w.Client.m_PublicWin.m_nGiftTemplate.m_nId);
	}

	[Fact]
	public void SettingsAboutAndHelp()
	{
		string file = TempFile();
		GameWorld w = new GameWorld(() => { PlayerPrefs.Open(file); GameWorld.Returning(0)(); });
		MainWin main = w.Client.m_MainWin;
		w.Tap("MainPanel/set");
		Assert.True(main.m_SetWin.activeSelf);
		// Tapping Music and then Sound turns music off and sets the Sound button sprite to
		// public_musicbtn2; a reload of the same file reads music and button sound back as off.
		w.Tap("MainPanel/SetPanel/set/Music");
		w.Tap("MainPanel/SetPanel/set/Sound");
		Assert.False(SoundManger.isMusicEnabled);
		Assert.Equal("public_musicbtn2", w.Ui("MainPanel/SetPanel/set/Sound").GetComponent<UISprite>().spriteName);

		w.Tap("UIPublicPanel/Info/about");
		Assert.True(main.m_AboutWin.activeSelf);
		Assert.StartsWith("游戏名称：暴力摩托", w.Text("MainPanel/AboutPanel/about/info"));
		w.Tap("MainPanel/AboutPanel/about/Close");
		Assert.False(main.m_AboutWin.activeSelf);
		w.Tap("UIPublicPanel/Info/help");
		Assert.True(main.m_HelpWin.activeSelf);
		w.Tap("MainPanel/HelpPanel/help/Close");
		Assert.False(main.m_HelpWin.activeSelf);

		w = new GameWorld(() => PlayerPrefs.Open(file));
		Assert.False(SoundManger.isMusicEnabled);
		Assert.False(SoundManger.isButtonSound);
		File.Delete(file);
	}

	[Fact]
	public void UpgradeLevelsTheMotoUpForGold()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(0));
		w.Tap("MainPanel/Property");
		MotoItem moto = w.Player.m_lMotoItems[0];
		// The level count is one more than the upgrade experience table, so a table of 4 entries
		// would make the label read "1/5".
		int nLevels = moto.m_nTemplate.m_nExp_Update.Length + 1;
		Assert.Equal("1/" + nLevels, w.Text("PropertyPanel/List/ItemList/2/LevelInfo/Value"));

		// 金币不足: 弹出金币礼包
		w.Tap("PropertyPanel/LevelUp");
		// With no gold, level up opens the gold gift window and the level stays at 1.
		Assert.True(w.Client.m_PublicWin.m_GoldGiftWin.activeSelf);
		Assert.Equal(1, moto.m_nLevel);

		w.Player.m_nGold = 1000000;
		string strSpeed = w.Text("PropertyPanel/List/ItemList/0/BgInfo/Value");
		w.Tap("PropertyPanel/LevelUp");
		Assert.Equal(2, moto.m_nLevel);
		// The first upgrade costs m_nGold_Update[0] and changes the speed value shown in row 0.
		Assert.Equal(1000000 - moto.m_nTemplate.m_nGold_Update[0], w.Player.m_nGold);
		Assert.NotEqual(strSpeed, w.Text("PropertyPanel/List/ItemList/0/BgInfo/Value"));
		Assert.Equal("升  级", w.Text("PropertyPanel/LevelUp"));
		while (moto.m_nLevel < nLevels) w.Tap("PropertyPanel/LevelUp");
		// Tapping until the last level turns the button text from 升  级 to 满  级.
		Assert.Equal("满  级", w.Text("PropertyPanel/LevelUp"));
	}

	[Fact]
	public void WeaponsAreBoughtAndEquipped()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(2500));
		w.Tap("MainPanel/Weapon");
		// Weapon 1 takes 2500 down to 500, equips weapon ID 20 and saves moto_weaponisbuy_1 as 1.
		w.Tap("WeaponPanel/List/ItemList/Grid/1/Buy");
		Assert.Equal(500, w.Player.m_nGold);
		Assert.Equal(20, w.Player.m_nWeaponID);
		Assert.Equal(1, PlayerPrefs.GetInt("moto_weaponisbuy_1", 0));
		// Buying weapon 0 equips ID 19 and spends the last 500, leaving the 0 gold checked at the
		// end.
		w.Tap("WeaponPanel/List/ItemList/Grid/0/Buy");
		Assert.Equal(19, w.Player.m_nWeaponID);
		// 再打开武器界面: 装备着的第一把武器挂着旗子
		w.Tap("UIPublicPanel/Info/Return");
		w.Tap("MainPanel/Weapon");
		// On reopening, the flag marks the equipped weapon in slot 0, and Equip on slot 1 switches
		// back to ID 20 without spending gold.
		Assert.True(w.Active("WeaponPanel/List/ItemList/Grid/0/flag"));
		Assert.False(w.Active("WeaponPanel/List/ItemList/Grid/1/flag"));
		w.Tap("WeaponPanel/List/ItemList/Grid/1/Equip");
		Assert.Equal(20, w.Player.m_nWeaponID);

		// 金币不足: 弹出金币礼包, 武器不变
		w.Tap("WeaponPanel/List/ItemList/Grid/2/Buy");
		// With 0 gold, buying weapon 2 opens gift type 14 and leaves the weapon and gold as they
		// were.
		Assert.True(w.Client.m_PublicWin.m_GoldGiftWin.activeSelf);
		Assert.Equal(14, w.Client.m_PublicWin.m_nGiftType);
		Assert.Equal(20, w.Player.m_nWeaponID);
		Assert.Equal(0, w.Player.m_nGold);
	}

	[Fact]
	public void ShopPacksGoToBillingWhichAnswersUnpaid()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(100));
		w.Tap("MainPanel/shop");
		Assert.True(w.Client.m_PublicWin.m_ShopWin.activeSelf);
		Assert.Equal("超值大礼包", w.Text("UIPublicPanel/ShopPanel/GoldList/List/giftWin/Item0/name"));
		// Gold and physical switch the shop list; the gold pack's price label is built from gift
		// 14's first price.
		w.Tap("UIPublicPanel/ShopPanel/GoldList/Gold");
		Assert.Equal("促销大礼包", w.Text("UIPublicPanel/ShopPanel/GoldList/List/goldWin/Item0/name"));
		Assert.Equal("[ff0000]现仅需" + w.Client.m_GiftTemplateManager.GetTemplate(14).m_nPrice[0] + "元", w.Text("UIPublicPanel/ShopPanel/GoldList/List/goldWin/Item0/price"));
		w.Tap("UIPublicPanel/ShopPanel/GoldList/physical");
		Assert.Equal("20点体力", w.Text("UIPublicPanel/ShopPanel/GoldList/List/physicalWin/Item0/name"));

		// Buying a pack goes to billing, which here answers unpaid: one frame later the prompt
		// reads 支付失败, gold 100 and energy 10 are unchanged, and the prompt is gone within 2
		// seconds.
		w.Tap("UIPublicPanel/ShopPanel/GoldList/List/physicalWin/Item0/Buy");
		w.Step();
		Assert.True(w.Active("PromptWin"));
		Assert.Equal("支付失败", w.Text("PromptWin/text"));
		Assert.Equal(100, w.Player.m_nGold);
		Assert.Equal(10, w.Player.m_nPhysical);
		w.Wait(2f);
		Assert.False(w.Active("PromptWin"));

		// 礼包说明: 点礼包里的道具显示其说明
		w.Client.m_PublicWin.m_nGiftTemplate = w.Client.m_GiftTemplateManager.GetTemplate(16);
		// The gift template is set directly and its info shown; tapping its first item opens the
		// tip with that item's name, and tapping the tip background closes it.
		w.Client.m_PublicWin.ShowGiftInfo();
		w.Tap("UIPublicPanel/GiftInfo1/Info/0");
		Assert.Equal("导弹", w.Text("UIPublicPanel/TipWind/name"));
		w.Tap("UIPublicPanel/TipWind/bk");
		Assert.False(w.Client.m_PublicWin.m_TipWind.activeSelf);
	}

	[Fact]
	public void GiftContentsGoIntoItemsGoldEnergyAndMoto()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(0, 0));
		UIPublicWin pub = w.Client.m_PublicWin;
		// Gift type 0 counts the gift's gold; from 0 gold and 0 energy, gift 18 adds 2 to each of
		// six item counts, item 0 going from 1 to 3, and 2 energy.
		pub.m_nGiftType = 0;
		pub.GetGift(w.Client.m_GiftTemplateManager.GetTemplate(18));
		Assert.Equal(new int[] { 1 + 2, 2, 2, 2, 2, 2 }, w.Player.m_nItemsCount);
		Assert.Equal(2, w.Player.m_nPhysical);
		// Gift 15 gives 10000 gold and sets moto item 3 to state 1.
		pub.GetGift(w.Client.m_GiftTemplateManager.GetTemplate(15));
		Assert.Equal(10000, w.Player.m_nGold);
		Assert.Equal(1, w.Player.m_lMotoItems[3].m_nState);
		// 复活礼包的金币不入账
		pub.m_nGiftType = 15;
		// Under type 15, gift 12 adds no gold, while item 0's saved count, under the key with a
		// space before the index, reads 7.
		pub.GetGift(w.Client.m_GiftTemplateManager.GetTemplate(12));
		Assert.Equal(10000, w.Player.m_nGold);
		Assert.Equal(7, PlayerPrefs.GetInt("moto_items_count_ 0", 0));
	}

	[Fact]
	public void EscapeTwiceOpensTheExitWindow()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(0));
		// One Escape, then another 1.6 seconds later, does not open the exit window; a third
		// straight after does, within 10 frames.
		Input.SetKeyDown(KeyCode.Escape);
		w.Wait(1.6f);
		Input.SetKeyDown(KeyCode.Escape);
		w.Step();
		Assert.False(w.Client.m_PublicWin.m_ExitWin.activeSelf);
		Input.SetKeyDown(KeyCode.Escape);
		w.Step(10);
		Assert.True(w.Client.m_PublicWin.m_ExitWin.activeSelf);
		w.Tap("UIPublicPanel/Exit/ExitWinPart/ExitCancel");
		Assert.False(w.Client.m_PublicWin.m_ExitWin.activeSelf);
		Assert.False(Application.quitRequested);
		w.Client.m_PublicWin.ShowExitWin();
		w.Tap("UIPublicPanel/Exit/ExitWinPart/ExitOk");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EnergyRefillsAPointEachPeriod()
	{
		// Current time as seconds counted from 1970-01-01 08:00, the scale used for the stored
		// refill time below.
		int nNow = (int)(DateTime.Now - new DateTime(1970, 1, 1, 8, 0, 0)).TotalSeconds;
		GameWorld w = new GameWorld(() => {
			GameWorld.Returning(0, 3)();
			// Last refill two periods and 10 seconds ago: energy 3 gains two points, to 5, and a
			// countdown still runs.
			PlayerPrefs.SetInt("moto_physicl_time", nNow - 2 * Comm.PHYSICL_ADD_TIME - 10);
		});
		w.Wait(1.1f);
		Assert.Equal(5, w.Player.m_nPhysical);
		Assert.Equal("5/10", w.Text("UIPublicPanel/Info/Physical/count"));
		Assert.Matches("^0[45]:[0-5][0-9]$", w.Text("UIPublicPanel/Info/Physical/time"));

		// 满体力时不再增加, 也不显示倒计时
		w = new GameWorld(() => {
			GameWorld.Returning(0, 10)();
			// Already full at 10, three elapsed periods add nothing and the countdown text is
			// empty.
			PlayerPrefs.SetInt("moto_physicl_time", nNow - 3 * Comm.PHYSICL_ADD_TIME);
		});
		w.Wait(1.1f);
		Assert.Equal(10, w.Player.m_nPhysical);
		Assert.Equal("", w.Text("UIPublicPanel/Info/Physical/time"));
	}

	[Fact]
	public void MapOpensTheItemShopForAnOpenLevelOnly()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(0));
		w.Tap("MainPanel/font");
		// The map shows "5" in level 0's star label; level 2 is locked and level 1, which the
		// returning player had open, is not.
		w.Tap("MainPanel/start");
		Assert.Equal("UiMapWin", w.Client.m_strCurrentScriptName);
		Assert.Equal("城郊公路", w.Text("MapPanel/List/1/name"));
		Assert.Equal("经典竞速", w.Text("MapPanel/List/1/mode"));
		Assert.Equal("5", w.Text("MapPanel/List/0/star"));
		Assert.True(w.Active("MapPanel/List/2/lock"));
		Assert.False(w.Active("MapPanel/List/1/lock"));

		w.Tap("MapPanel/List/2");
		Assert.Equal("UiMapWin", w.Client.m_strCurrentScriptName);
		w.Tap("UIPublicPanel/Info/Return");
		Assert.Equal("MainWin", w.Client.m_strCurrentScriptName);

		w.Tap("MainPanel/font");
		w.Tap("MainPanel/start");
		w.Tap("MapPanel/List/1");
		Assert.Equal("UiBuyItemWin", w.Client.m_strCurrentScriptName);
		Assert.Equal(1, w.Client.m_nCurrentMapIndex);
		// The message is sent directly instead of through Tap, so the loading panel is read before
		// any wait; it shows level 1's name and mode.
		w.Ui("BuyItemPanel/StarGame").SendMessage("OnClick");
		Assert.Equal("城郊公路", w.Text("LoadPanel/Panel1/name"));
		Assert.Equal("经典竞速", w.Text("LoadPanel/Panel1/mode"));
		Assert.Equal(1, w.Player.m_nChangerMapIndex);
	}

	[Fact]
	public void MapPackGoesToBillingAndIsGrantedWhenPaid()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(0));
		w.Tap("MainPanel/font");
		w.Tap("MainPanel/start");
		w.Tap("MapPanel/gift");
		Assert.Equal("闯关大礼包", w.Text("UIPublicPanel/GiftInfo7/Info/name"));
		w.Tap("UIPublicPanel/GiftInfo7/Info/Buy");
		w.Step();
		Assert.Equal("支付失败", w.Text("PromptWin/text"));
		Assert.Equal(0, w.Player.m_nItemsCount[(int)ITEM.NITROUGEN]);

		w.Tap("MapPanel/gift");
		// The billing reply is fed in by hand; it counts as paid, grants 2 nitrogen and resets the
		// gift type to 0.
		w.Client.m_RunSdk.OrderBack("1,13");
		Assert.Equal("支付成功", w.Text("PromptWin/text"));
		Assert.Equal(2, w.Player.m_nItemsCount[(int)ITEM.NITROUGEN]);
		Assert.Equal(0, w.Client.m_PublicWin.m_nGiftType);
	}

	[Fact]
	public void ItemShopBuysItemsWithGoldAndNeedsEnergyToStart()
	{
		GameWorld w = new GameWorld(GameWorld.Returning(5000, 0));
		w.Tap("MainPanel/font");
		w.Tap("MainPanel/start");
		w.Tap("MapPanel/List/1");
		// Item 1 is bought with gold: 5000 less its Comm.ITEM_PRICE entry, and a count of 1 in
		// state and label.
		w.Tap("BuyItemPanel/List/ItemList/UIGrid/1/Buy");
		Assert.Equal(5000 - Comm.ITEM_PRICE[1], w.Player.m_nGold);
		Assert.Equal(1, w.Player.m_nItemsCount[1]);
		Assert.Equal("1", w.Text("BuyItemPanel/List/ItemList/UIGrid/1/count"));

		// 导弹包走计费
		w.Tap("BuyItemPanel/List/ItemList/UIGrid/0/Buy");
		Assert.Equal(10, w.Client.m_PublicWin.m_nGiftType);

		// 体力不足: 弹出体力礼包, 不开始比赛
		w.Tap("BuyItemPanel/StarGame");
		Assert.True(w.Client.m_PublicWin.m_PhysicalGiftWin.activeSelf);
		Assert.Equal("UiBuyItemWin", w.Client.m_strCurrentScriptName);
	}

	[Fact]
	public void MainMenuTutorialLeadsThroughMotoWeaponAndUpgrade()
	{
		// With no prefs the tutorial starts after the free gift; each tutorial button is a clone
		// under TutorialPanel, and tapping it does the job of the button it stands over.
		GameWorld w = new GameWorld();
		w.Tap("UIPublicPanel/GiftInfo2/Info/Buy");
		Assert.Equal("购买摩托", w.Dialog());
		w.Tap("TutorialPanel/lock(Clone)");
		Assert.Equal(2, w.Player.m_lMotoItems[0].m_nState);
		Assert.Equal("进入武器界面，购买武器", w.Dialog());
		w.Tap("TutorialPanel/Weapon(Clone)");
		Assert.Equal("UIWeapon", w.Client.m_strCurrentScriptName);
		Assert.False(w.Active("WeaponPanel/List/ItemList/Grid/0/flag"));
		w.Tap("TutorialPanel/Buy(Clone)");
		Assert.Equal(500, w.Player.m_nGold);
		Assert.Equal(19, w.Player.m_nWeaponID);
		w.Tap("TutorialPanel/Return(Clone)");
		Assert.Equal("MainWin", w.Client.m_strCurrentScriptName);
		Assert.Equal("体验暴力摩托", w.Dialog());

		// 教程比赛之后: 强化与升级
		w = new GameWorld(() => { GameWorld.Returning(5000)(); PlayerPrefs.SetInt("moto_tutroialupdate_index", 0); PlayerPrefs.SetInt("moto_tutroial", 7); });
		// Tutorial update index 0 with moto_tutroial at 7 starts the upgrade part; finishing it
		// saves the index as 1.
		Assert.Equal("点击强化，进入升级界面", w.Dialog());
		w.Tap("TutorialPanel/Property(Clone)");
		Assert.Equal("UIProperty", w.Client.m_strCurrentScriptName);
		Assert.Equal("点击升级，强化属性", w.Dialog());
		w.Tap("TutorialPanel/LevelUp(Clone)");
		Assert.Equal(2, w.Player.m_lMotoItems[0].m_nLevel);
		Assert.Equal("恭喜您完成教程", w.Dialog());
		Assert.Equal(1, PlayerPrefs.GetInt("moto_tutroialupdate_index", 0));
	}
}
