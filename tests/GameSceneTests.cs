using Xunit;

public class GameSceneTests {
	[Fact]
	public void CampaignLevelStartsOnTheStartCell() {
		using var host = new TestHost();
		string output = host.Run("Game2", "wait 0.5", "board");
		Assert.Contains("P", output);
		Assert.DoesNotContain("Exception", output);
	}
}
