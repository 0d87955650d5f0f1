using System;
using System.Windows.Forms;

namespace CompleteCSharpSample
{
    /// <summary>
    /// Entry point: starts the SDK core, runs the MDI main window and returns the exit code of the main dialog.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Optional arguments: state file, expected state file, expected log entries file.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            // Prepare Windows Forms.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Start the SDK core.
            VsdkCore vsdkCore = new VsdkCore();
            vsdkCore.Startup();

            // Run the main window with the optional file names.
            DialogCompleteCSharpSample mainWindow = new DialogCompleteCSharpSample(vsdkCore.GetVersion(), GetArgument(args, 0), GetArgument(args, 1), GetArgument(args, 2));
            Application.Run(mainWindow);

            // Shut the SDK core down.
            vsdkCore.Shutdown();

            // Exit code of the main dialog; 1 if it never came up.
            if (null == mainWindow.MainDialog)
            {
                return 1;
            }
            return mainWindow.MainDialog.ExitCode;
        }

        /// <summary>
        /// Returns the argument at the given index or "" when it is absent.
        /// </summary>
        private static string GetArgument(string[] args, int index)
        {
            // Missing arguments are empty file names.
            if (null == args || args.Length <= index)
            {
                return "";
            }
            return args[index];
        }
    }
}
