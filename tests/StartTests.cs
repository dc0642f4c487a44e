using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void startReachesTheCityAsANewRole()
	{
		using (TestGame game = new TestGame()) {
			game.toCity("tester", "Tester");
			Assert.NotNull(WindowManager.getWindow("WindowBuilding"));
			Assert.Equal("Tester", Player.self.getName());
			Assert.Contains(game.server.Requests, r => r.Port == 1001 && r.Sub == 1);
			Assert.Equal("", string.Join("\n", Engine.log.FindAll(l => l.StartsWith("Error"))));
		}
	}
}
