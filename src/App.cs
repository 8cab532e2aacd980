/*
 * Shows a TorraVia window as the main window, then runs the message loop; with OnMainWindowClose,
 * closing that window ends the program.
 */
using System;
using System.Windows;

namespace SolreRa
{
    // Starts the program: the TorraVia main window.
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            App app = new App();
            app.ShutdownMode = ShutdownMode.OnMainWindowClose;
            app.MainWindow = new TorraVia();
            app.MainWindow.Show();
            app.Run();
        }
    }
}
