/*
 * GameRoot has loaded the data once the server list window appears. The test then checks the hall
 * sample, its upgrade costs and the player level table.
 */
using Xunit;

/// <summary>The data files, loaded through ConfigManager as GameRoot loads them.</summary>
public class DataTests
{
	[Fact]
	public void gameRootLoadsTheSamplesAndTablesFromMainXml()
	{
		using (TestGame game = new TestGame()) {
			game.runUntil(() => WindowManager.getWindow("WindowServerList") != null);
			Build hall = (Build)Build.factory.newSample(1);
			Assert.Equal("Hall", hall.getName());
			Assert.Equal(new[] { 0, 200, 100, 100, 40, 100 }, hall.getUpLevelConsumes()[1]);
			// newSample gives a fresh object each call, whose source is the one shared sample.
			Assert.NotSame(hall, Build.factory.newSample(1));
			Assert.Same(Build.factory.getSample(1), hall.getSource());
			Assert.True(Player.MAX_LEVEL > 1);
			Assert.Equal(Player.MAX_LEVEL, Player.LEVEL_EXPS.Length);
		}
	}
}
