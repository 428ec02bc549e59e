/*
 * Fills two static tables keyed by ActionCommand: descriptive names for six commands and default
 * menu titles for five of them. It then creates an fMonitor and runs a Windows Forms message loop
 * with no main form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FFXISwitchMon {
    static class Program {
        public static Dictionary<ActionCommand, string> ActionDescription;
        public static Dictionary<ActionCommand, string> DefaultMenuTitles;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            ActionDescription = new Dictionary<ActionCommand, string>();
            ActionDescription[ActionCommand.ActivateNext] = "Switch Next";
            ActionDescription[ActionCommand.ActivatePrev] = "Switch Previous";
            ActionDescription[ActionCommand.ToggleZoom] = "Toggle Maximize/Normal";

            ActionDescription[ActionCommand.ToggleMagnifiers] = "Toggle Magnifiers";
            ActionDescription[ActionCommand.CycleSets] = "Cycle Magnifier Set";
            ActionDescription[ActionCommand.OpenMenu] = "Toggle Menu";

            DefaultMenuTitles = new Dictionary<ActionCommand, string>();
            DefaultMenuTitles[ActionCommand.ActivateNext] = "Next";
            DefaultMenuTitles[ActionCommand.ActivatePrev] = "Previous";
            DefaultMenuTitles[ActionCommand.ToggleZoom] = "Zoom";

            // Titles may hold line breaks and %…% tokens; OpenMenu has no default title.
            DefaultMenuTitles[ActionCommand.ToggleMagnifiers] = "%magstate%\n%curset%";
            DefaultMenuTitles[ActionCommand.CycleSets] = "Next:\n%nextset%";

            // The instance is not stored; Application.Run() without a form keeps running until
            // Application.Exit or ExitThread is called.
            new fMonitor();

            Application.Run();
        }
    }
}
