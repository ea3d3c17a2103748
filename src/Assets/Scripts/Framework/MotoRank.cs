// 摩托排名项: 摩托车下标(玩家为8) 与跑过的距离
public class MotoRank
{
	public int Index;// 摩托车下标
	public float Distance;// 距离

	public MotoRank(int index, float distance)
	{
		Index = index;
		Distance = distance;
	}
}
