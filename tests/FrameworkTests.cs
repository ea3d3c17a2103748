// The rules the framework and the data carry.
using System.Collections.Generic;
using Xunit;

public class FrameworkTests
{
	/// <summary>
	/// Probe appends "enter", "execute" or "exit" plus its name to the shared log, so the log
	/// records the order in which the machine calls each state.
	/// </summary>
	class Probe : State<List<string>>
	{
		string m_strName;
		public Probe(List<string> owner, string strName) { m_pOwner = owner; m_strName = strName; }
		public override void Enter() { m_pOwner.Add("enter " + m_strName); }
		public override void Execute(float nTime) { m_pOwner.Add("execute " + m_strName); }
		public override void Exit() { m_pOwner.Add("exit " + m_strName); }
	}

	[Fact]
	public void StateMachineExitsTheOldStateBeforeEnteringTheNew()
	{
		List<string> log = new List<string>();
		StateMachine<List<string>> machine = new StateMachine<List<string>>(log);
		// With no state set yet, Update adds nothing to the log, as the expected list shows.
		machine.Update(0.1f);
		machine.ChangeState(new Probe(log, "a"));
		machine.Update(0.1f);
		machine.ChangeState(new Probe(log, "b"));
		machine.Update(0.1f);
		// Changing from a to b logs exit a before enter b, and the next Update runs only b.
		Assert.Equal(new[] { "enter a", "execute a", "exit a", "enter b", "execute b" }, log);
	}

	[Fact]
	public void TemplatesAreFoundByIdAndTheTutorialComesFirst()
	{
		GameWorld w = new GameWorld();
		RoadTemplateManager roads = w.Client.m_RoadTemplateManager;
		Assert.Equal((int)SceneState.TYPE.GUILD, roads.m_List[0].m_nType);
		// The GUILD template, type 4 by the assertion above, comes first, ahead of types 1, 2 and
		// 3.
		Assert.Equal(new[] { 4, 1, 2, 3 }, roads.m_List.ConvertAll(r => r.m_nType).ToArray());
		Assert.NotEmpty(roads.GetTemplate(2).m_strDrama);
		Assert.Null(roads.GetTemplate(99));
		Assert.Equal(500, w.Client.m_ItemManager.GetTemplate((int)ITEM_WEAPON.MACHINEGUN).m_nPrice);
		// 新玩家: 只有第一关(教程)开启
		Assert.Equal(new[] { 0, 2, 2, 2 }, w.Player.m_lLevelItems.ConvertAll(l => l.m_nState).ToArray());
	}
}
