using System.IO;
using Xunit;

namespace CompleteCSharpSample.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Opens and closes the main dialog with an expected state file; returns its exit code.
        /// </summary>
        private static int RunMainDialog(string expectedState)
        {
            string expectedStateFile = Path.GetTempFileName();
            File.WriteAllText(expectedStateFile, expectedState);
            int exitCode = -1;
            UiThread.Run(delegate ()
            {
                DialogMain dialogMain = new DialogMain("", expectedStateFile, "");
                dialogMain.Show();
                dialogMain.Close();
                exitCode = dialogMain.ExitCode;
            });
            return exitCode;
        }

        [Fact]
        public void ExpectedStateDecidesTheExitCode()
        {
            // The current state holds the expected one: here all of it, without the XML declaration.
            string state = new State().Serialize();
            Assert.Equal(0, RunMainDialog(state.Substring(state.IndexOf("<State"))));
            Assert.Equal(1, RunMainDialog("<?xml version=\"1.0\"?><State><Nothing /></State>"));
        }
    }
}
