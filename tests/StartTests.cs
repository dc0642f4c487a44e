/*
 * Reaches the city with a new role and checks the building window, the name, the 1001/1 request, a
 * log without Error lines, and the first twelve building views' titles and levels.
 */
using System.Linq;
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
			// Joining the Error lines makes a failure show their text; an empty string means there
			// were none.
			Assert.Equal("", string.Join("\n", Engine.log.FindAll(l => l.StartsWith("Error"))));
			// the city shows the building and level that the book gives each function slot
			string[] shown = BuildManager.instance.getAllBuildViewVO().Take(12).Select(vo => vo.view.title.text + " " + vo.view.mode.getLevel()).ToArray();
			Assert.Equal(new[] { "Hall 1", "Barracks 1", "Storage 1", "Altar 0", "Science Center 0", "Mint 0", "Tavern 0", "Union Hall 0", "Barracks 0", "Training Camp 0", "Magic Tower 0", "Arena 1" }, shown);
		}
	}
}
