/*
 * Starts the shared program once through TestMachine, then checks that the machine, a visible main
 * window with the application title and the debugger exist, that a frame runs, and that messages
 * and the save path behave.
 */
using System.IO;
using Xunit;

namespace SharpBoy.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartBringsUpMachineWindowAndDebugger()
        {
            var GB = TestMachine.Start();
            Assert.True(Program.Initialized);
            Assert.NotNull(GB);
            Assert.True(Program.MF.Visible);
            Assert.NotNull(Program.MDbg);
            Assert.Equal(Program.ApplicationTitle, Program.MF.Text);
            // The debugger takes the status every loop
            GB.Run();
            Program.AddMessage("hello");
            // The newest message is the last entry in the list.
            Assert.Equal("hello", Program.Messages[Program.Messages.Count - 1].Text);
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), Program.SavePath);
        }
    }
}
