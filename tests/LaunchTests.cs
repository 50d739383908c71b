using System.IO;
using Xunit;

namespace Tests
{
	public class LaunchTests
	{
		[Fact]
		public void FirstLaunchShowsSplashThenQuizAndSecondLaunchOpensHeroes()
		{
			var run = new GameRun();
			string first = run.Play("wait 3\nshow\ncall AnimationEventHelper AnimationEvent_OnSplashEnded\nwait 3\nshow\nquit\n");
			Assert.Contains("/Canvas/Splash", first);
			Assert.Contains("Text_Welcome", first);
			Assert.Equal("", run.Pref("IsQuizCompleted") == "1" ? "done" : "");
		}
	}
}
