using Xunit;
using Xunit.Abstractions;
using UnityEngine;
public class Scratch : GameTest
{
	readonly ITestOutputHelper o;
	public Scratch(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Explore()
	{
		Returning(() => PlayerPrefs.SetInt("lastChapterN", 60));
		o.WriteLine(Play("tap Play", "wait 0.5", "tap Normal", "wait 0.5"));
		Level("Arcade");
		Play("wait 3");
		GameManager gm = GameManager.Instance;
		int before = gm.score, pipes = JoinBoard();
		o.WriteLine(before + " " + pipes + " " + gm.currentCoefMultiplicator);
		o.WriteLine(Play("wait 1"));
		o.WriteLine(Play("wait 3"));
	}
}
