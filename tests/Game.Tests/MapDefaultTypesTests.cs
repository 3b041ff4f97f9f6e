using Xunit;

public class MapDefaultTypesTests
{
	// The field map reads each cell's default ground from these tables: the -1000 runs skip the cells that hold -1005.
	[Fact]
	public void FirstGroundKeepsTheCellsTheRunsSkip()
	{
		Assert.Equal(-1005, MapDefaultTypes.m_FirstGround[389]);
		Assert.Equal(-1000, MapDefaultTypes.m_FirstGround[390]);
		Assert.False(MapDefaultTypes.m_FirstGround.ContainsKey(0));
	}
}
