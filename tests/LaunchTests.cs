using System.IO;
using Xunit;

namespace Tests
{
	public class LaunchTests
	{
		const string Splash = "wait 3\ncall AnimationEventHelper AnimationEvent_OnSplashEnded\nwait 3\nshow\n";

		[Fact]
		public void FirstLaunchOpensTheQuizFromTheSplashAndALaunchAfterTheQuizOpensTheHeroes()
		{
			var run = new GameRun();
			string first = run.Play("wait 3\nshow\n" + Splash + "call PanelQuiz Trigger_ButtonClick_StartQuiz\nwait 1\n"
				+ string.Concat(System.Linq.Enumerable.Repeat("call PanelQuiz Trigger_ButtonClick_ChooseAnswer 0\nwait 1\n", 5))
				+ "wait 2\ncall AnimationEventHelper AnimationEvent_OnQuizCharAppeared\nwait 1\ncall PanelQuiz Trigger_ButtonClick_StartGame\nwait 3\nquit\n");
			Assert.Contains("\n/Canvas/Splash\n", first);
			Assert.Contains("/Canvas/PanelQuiz/GO_Intro/Text_Welcome", first);
			Assert.Equal(1, run.PrefInt("IsQuizCompleted"));

			string second = run.Play(Splash + "quit\n");
			Assert.DoesNotContain("/Canvas/PanelQuiz/GO_Intro", second);
			Assert.Contains("\n/Canvas/PanelChars\n", second);
		}

		[Fact]
		public void TheEditorWritesTheDataFileThatShips()
		{
			string shipped = Path.Combine(System.AppContext.BaseDirectory, "Assets/Resources/Data/Data.txt");
			string folder = Directory.CreateTempSubdirectory("editor-").FullName;
			Directory.CreateDirectory(Path.Combine(folder, "Assets/Resources/Data"));
			string old = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(folder);
			try
			{
				string output = new GameRun().Play("call ManagerEditor SetData\ncall ManagerEditor InitContent\nquit\n", scene: "Editor");
				Assert.Contains("call ManagerEditor.InitContent: ok", output);
			}
			finally
			{
				Directory.SetCurrentDirectory(old);
			}
			Assert.Equal(File.ReadAllText(shipped), File.ReadAllText(Path.Combine(folder, "Assets/Resources/Data/Data.txt")));
		}
	}
}
