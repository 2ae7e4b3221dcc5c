/*
 * Holds process-wide screen, path and language settings. InitPath runs once at startup. It
 * computes a scale ratio and the working-area size, switches a scale resource when the ratio
 * exceeds 2, makes sure the shared documents folder exists, and then loads the language
 * dictionary. The merged resource dictionaries are treated as an ordered list, with the language
 * dictionary kept last and the scale dictionary second to last.
 */
using System;
using System.IO;
using System.Windows;
using System.Xml;

namespace RalraRia
{
    public class PublicValue
    {
        public static int WorkingAreaWidth;
        public static int WorkingAreaHeight;
        public static float DpiScal = 1.0f;

        public static string FsCommonPath;
        public static double TrueDpiScal = 1.0;
        /// <summary>
        /// Ratio of the Windows Forms working-area width to WPF's primary screen width; for example
        /// 2880 and 1440 give 2.
        /// </summary>
        public static float ScaleX()
        {
            return (float)(System.Windows.Forms.SystemInformation.WorkingArea.Width / SystemParameters.PrimaryScreenWidth);
        }
        /// <summary>
        /// Deletes the folder recursively first when bDelete is true, creates it if absent, and
        /// returns the path with a trailing backslash.
        /// </summary>
        public static string MyCreateDir(string sDir, bool bDelete)
        {
            if (bDelete && Directory.Exists(sDir))
            {
                Directory.Delete(sDir, true);
            }
            if (!Directory.Exists(sDir))
            {
                Directory.CreateDirectory(sDir);
            }

            return sDir + "\\";
        }

        public static void InitPath()
        {
            DpiScal = ScaleX();
            WorkingAreaHeight = (int)Math.Round(System.Windows.Forms.SystemInformation.WorkingArea.Height / DpiScal);
            WorkingAreaWidth = (int)SystemParameters.PrimaryScreenWidth;
            if (DpiScal > 2)
            {
                TrueDpiScal = 0.66;
                // Assumes there are at least two merged dictionaries, with the one to overwrite
                // just before the language dictionary that ReLoadLanguage keeps last.
                ResourceDictionary resource_custom = Application.Current.Resources.MergedDictionaries[Application.Current.Resources.MergedDictionaries.Count - 2];
                resource_custom.Clear();
                resource_custom.Add("ApplicaionScaleValued", 0.66);

            }
            //公共文档
            FsCommonPath = PublicValue.MyCreateDir(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\BriraFen", false);
            FsCommonPath = PublicValue.MyCreateDir(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "\\BriraFen\\IQSMartPen3", false);

            //加载语言资源
            ReLoadLanguage();
        }

        public static void ReLoadLanguage()
        {
            int showlanid = 0;
            // Maps a Windows language id to a dictionary: 2052 to Chinese, 1033 to English and the
            // listed French ids to French; any other value, including the unset -1, is rewritten
            // to 1033.
            if (MainApp.g_LanguageId == 2052) showlanid = 0;
            else if (MainApp.g_LanguageId == 1033) showlanid = 1;
            else if (MainApp.g_LanguageId == 1036 || MainApp.g_LanguageId == 2060 || MainApp.g_LanguageId == 3084 || MainApp.g_LanguageId == 5132 || MainApp.g_LanguageId == 4108)
                showlanid = 2;
            else
            {
                MainApp.g_LanguageId = 1033;
                showlanid = 1;
            }

            //加载默认资源
            string[] names = new string[] { "zh-CN", "en-US", "FR" };
            string fileString = string.Format("stringUpdate.{0}.xaml", names[showlanid]);
            ResourceDictionary NewResource = System.Windows.Markup.XamlReader.Load(new XmlTextReader(AppDomain.CurrentDomain.BaseDirectory + "Language\\" + fileString)) as ResourceDictionary;
            if (NewResource != null)
            {
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                    Application.Current.Resources.MergedDictionaries.RemoveAt(Application.Current.Resources.MergedDictionaries.Count - 1);
                Application.Current.Resources.MergedDictionaries.Add(NewResource);
            }

        }

    }
}
