/*
 * Starts the program: log4net from the .config file, the VAST server and the results service
 * objects that the windows and handlers share, the status check and then the main window. On exit
 * it closes the local web service and stops the handlers.
 */
using System;
using System.ServiceModel.Web;
using System.Windows.Forms;
using ImageServer.Classes;

namespace ImageServer
{
    public static class Program
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Program));

        public static VastServer VastServer;
        public static EQServer EQServer;
        public static WebServiceHost WebServiceHost;

        [STAThread]
        static void Main()
        {
            log4net.Config.XmlConfigurator.Configure();
            log.InfoFormat("Starting ImageServer {0}", Constants.Version);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            VastServer = new VastServer();
            EQServer = new EQServer();

            using (var initializeWindow = new InitializeWindow())
            {
                if (initializeWindow.ShowDialog() == DialogResult.OK)
                {
                    Application.Run(new MainWindow());
                }
            }

            if (WebServiceHost != null)
            {
                WebServiceHost.Close();
            }
            for (int id = 1; id <= 6; id++)
            {
                VastServer.StopHandler(id);
            }
            log.Info("ImageServer stopped");
        }
    }
}
