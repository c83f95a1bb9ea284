using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheStartRefusesTheLicenceAndQuits()
	{
		Play play = new Play("Intro");
		string output = play.Run("wait 5");
		Assert.Contains("text: Loading...", output);
		Assert.Contains("text: Unlicensed Application", output);
		Assert.True(play.Host.HasQuit);
		Assert.DoesNotContain("scene: SceneX", output);
	}
}
