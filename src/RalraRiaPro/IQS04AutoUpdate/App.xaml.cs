/*
 * Starts the updater with software-only rendering, lets only one instance run through a named
 * mutex, and then prepares screen scale, paths and language resources via PublicValue.InitPath.
 */
using System;
using System.Threading;
using System.Windows;

namespace RalraRia
{
    
    public partial class App : Application
    {
        private Mutex mutex;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            //解决显众CPU占用率过高
            System.Windows.Media.RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            //开启一个互斥锁
            mutex = new Mutex(true, "RalraRia",out bool createdNew);

            if (!createdNew)
            {
                Environment.Exit(0);
            }

            PublicValue.InitPath();

        }
    }
}
