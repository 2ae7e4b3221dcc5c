/*
 * Entry point that reads the command line before starting the WPF application: one argument names
 * the program to close before updating, and a second sets the language id that InitPath reads
 * during startup.
 */
using System;

namespace RalraRia
{
    class MainApp
    {
        public static string g_strUpdateUrl = string.Empty;
        public static int g_LanguageId = -1;
        public static string g_Version = string.Empty;
        public static string s_Runexe;

        [STAThread]
        public static void Main(string[] args)
        {

            if (1 == args.Length)
            {
                s_Runexe = args[0];
                
            }
            else if (args.Length >= 1)
            {
                g_LanguageId = int.Parse(args[1]);
                s_Runexe = args[0];
            }


            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
