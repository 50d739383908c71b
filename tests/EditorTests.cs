/*
 * Runs the Editor scene inside an empty temporary folder and checks that the Data.txt it writes
 * there has the same text as the shipped Data.txt copied beside the tests.
 */
using System.IO;
using Xunit;

namespace Tests
{
	public class EditorTests
	{
		[Fact]
		public void TheEditorWritesTheDataFileThatShips()
		{
			string shipped = Path.Combine(System.AppContext.BaseDirectory, "Assets/Resources/Data/Data.txt");
			string folder = Directory.CreateTempSubdirectory("editor-").FullName;
			Directory.CreateDirectory(Path.Combine(folder, "Assets/Resources/Data"));
			string old = Directory.GetCurrentDirectory();
			// The editor writes under the relative Assets path, so the run needs the temporary
			// folder as current directory; finally restores the old one even when Play throws.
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
