/*
 * Starts the WPF application only when this process is the first instance for the identifier in
 * Unique, runs it, and then lets the single-instance helper clean up. A later launch does not
 * start a second copy; the first instance instead receives SignalExternalCommandLineArgs. The
 * static Core is one BambooCore object shared by the pages.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Bamboo
{
    public partial class App : Application, ISingleInstanceApp
    {
        public static BambooCore Core = new BambooCore();

        private const string Unique = "A0ECB9E7F-B2B7-4537-B563-C46B60BB1FDB";
        public const string AppTitle = "Bamboo File Sync and Backup";

        [STAThread]
        public static void Main()
        {
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                App app = new App();
                app.InitializeComponent();
                app.Run();

                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
        }

        #region ISingleInstanceApp Members

        /// <summary>
        /// The passed arguments are ignored; the running instance only scrolls its main window into
        /// view, activates it and returns true.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            MainWindow.BringIntoView();
            MainWindow.Activate();
            return true;
        }
        #endregion
    }
}
