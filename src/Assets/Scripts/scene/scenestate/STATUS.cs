namespace SceneState
{
	// 场景状态
	public enum STATUS { NONE, CREATE, RACE, SLOW, STOP, END }

	// 比赛模式, 与RoadTemplate.m_nType一致
	public enum TYPE { MATCH = 1, BATTLE = 2, RACE = 3, GUILD = 4 }

	// 时段, 与UIPublicWin.GetDateType()一致
	public enum Result { BEFOR_STDATE = 1, AFTER_STDATE = 2 }
}
