/*
 * Window that checks for an update and installs it in two download stages. It reads the current
 * version, the update time and both remote addresses from Update.ini. On load it downloads the
 * remote update.ini on a background thread, and RSHttpOperate calls back into showorhide,
 * ShowTypeTip, SetDownloadProgress or CompleteNow, which pass their work to the UI thread. If the
 * remote time is newer, the update button starts a second thread that fetches WBUpdatePack.exe and
 * drives the circular bar through the slider. It then closes the target program and launches the
 * package. Ftype tells the shared download code which stage is running.
 */
using IniParser;
using IniParser.Model;

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;


namespace RalraRia
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {


        #region member
        private string m_strUpdateUrl = string.Empty;
        /// <summary>
        /// 进度条控件
        /// </summary>
        public CicleBarControl FoCicleBarControl = new CicleBarControl();

        /// <summary>
        /// 起一个下载线程
        /// </summary>
        System.Threading.Thread tdown;

        /// <summary>
        /// 更新文件指向路径
        /// </summary>
        string FsAppPath;

        /// <summary>
        /// 文件下载指向路劲
        /// </summary>
        string FsDownPath;


        /// <summary>
        /// 原先时间
        /// </summary>
        string oldTime;

        string oldVersion;

        DateTime oldDatetime;

        string FsUpdateini;

        string FsUpdateexe;


        /// <summary>
        /// Stage of the current download: 0 for the version file and 1 for the package. The worker
        /// thread sets it before downloading, and RSHttpOperate and ShowTypeTip read it to choose
        /// what happens next.
        /// </summary>
        public int Ftype;


        #endregion

        public MainWindow()
        {
            InitializeComponent();

            // Update.ini is looked up in the current working directory, not the executable's
            // folder, so the launching program's directory decides which file is read.
            FsAppPath = Directory.GetCurrentDirectory() + "\\";
            FsDownPath = PublicValue.FsCommonPath + "DownLoad\\";
            if(!Directory.Exists(FsDownPath))
            {
                System.IO.Directory.CreateDirectory(FsDownPath);
            }
            if (System.IO.File.Exists(FsAppPath+"Update.ini"))
            {
                IniData rtData = new FileIniDataParser().ReadFile(FsAppPath+"Update.ini");
                oldVersion = rtData["Version"]["version"];
                oldTime = rtData["Version"]["updatetime"];
                FsUpdateini = rtData["UpdatePath"]["UpdateINI"];
                FsUpdateexe = rtData["UpdatePath"]["UpdateEXE"];
                
                // If the time is missing or does not parse, oldDatetime stays DateTime.MinValue,
                // so any parsable remote time later counts as newer; the same holds when
                // Update.ini is absent.
                DateTime.TryParse(oldTime,out oldDatetime);
            }

            img1.Source= (ImageSource)(this.FindResource("icon_loadingDrawingImage"));
            lblCurVer.Content = Application.Current.FindResource("Hint_1").ToString() + oldVersion + Application.Current.FindResource("Hint_2").ToString();
            gridCheck.Visibility = Visibility.Visible;
            gridchosedown.Visibility = Visibility.Collapsed;
            griddown.Visibility = Visibility.Collapsed;

            // Style 1 must be set before the control is added and loads, so that it shows the
            // label and reacts to setPercent.
            FoCicleBarControl.setTypeValue(1);
            gridshow.Children.Add(FoCicleBarControl);
            imgComplete.Visibility = Visibility.Collapsed;
            imgComplete.Source = (ImageSource)this.FindResource("icon_completeDrawingImage");
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            DownIni();
        }
        /// <summary>
        /// 下载文件
        /// </summary>
        private void DownIni()
        {

            tdown = new Thread(new ParameterizedThreadStart(ThreadDownIniMethod));
            tdown.IsBackground = true;
            // The window itself is passed so the worker and RSHttpOperate can set Ftype and call
            // back; as a background thread it does not keep the process alive once the window
            // closes.
            tdown.Start(this);
        }

        /// <summary>
        /// Type 0 is called from the download thread, so its work, including CompareIfupdate's
        /// label writes, is queued to the dispatcher. Type 1 is called only from the button handler
        /// on the UI thread and sets visibility directly.
        /// </summary>
        public void showorhide(int type)
        {
            if (0 == type)
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.gridCheck.Visibility = Visibility.Collapsed;
                    this.gridchosedown.Visibility = Visibility.Visible;
                    this.griddown.Visibility = Visibility.Collapsed;
                    if (CompareIfupdate())
                    {
                        btnupdate.Visibility = Visibility.Visible;

                    }
                    else
                    {
                        this.lblUpdatetip.Text = Application.Current.FindResource("Hint_3").ToString();
                        this.btnupdate.Visibility = Visibility.Collapsed;
                    }
                }));
            }
            else if (1 == type)
            {
                this.gridCheck.Visibility = Visibility.Collapsed;
                this.gridchosedown.Visibility = Visibility.Collapsed;
                this.griddown.Visibility = Visibility.Visible;


            }
        }


        private void ThreadDownIniMethod(object data)
        {
            MainWindow mainWnd = (MainWindow)data;
            mainWnd.Ftype = 0;
            string localPath = FsDownPath + "update.ini";
            RSHttpOperate.DownloadFile(mainWnd.FsUpdateini, localPath, mainWnd);
        }

        /// <summary>
        /// Must run on the UI thread because it writes labels when an update is found. It returns
        /// false when the downloaded update.ini is missing, its time does not parse, or the local
        /// time is equal or later; for example, equal times make Compare return 0, which means no
        /// update.
        /// </summary>
        private bool CompareIfupdate()
        {

            //从服务端获取到最新版本的时间

            bool Iffind = false;
            
            if (System.IO.File.Exists(FsDownPath + "update.ini"))
            {
                IniData rtData = new FileIniDataParser().ReadFile(FsDownPath + "update.ini");
                string nowVersion = rtData["Version"]["version"];
                if (DateTime.TryParse(rtData["Version"]["updatetime"],out DateTime newDatetime))
                {
                    //开始两个时间比对
                    if (DateTime.Compare(oldDatetime, newDatetime) >= 0)
                    {
                        //没有更新
                        Iffind = false;
                    }
                    else
                    {
                        //存在更新
                        lblUpdatetip.Text =Application.Current.FindResource("Hint_4").ToString()+" "+ nowVersion + " " + Application.Current.FindResource("Hint_5").ToString();
                        lblcurversion.Content = Application.Current.FindResource("Hint_6").ToString() + " " + nowVersion + " " + Application.Current.FindResource("Hint_7").ToString();

                        Iffind = true;
                    }
                }
                else
                {
                    Iffind = false;
                }

            }

            return Iffind;
        }

        private void Btncancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Btnupdate_Click(object sender, RoutedEventArgs e)
        {
            // The progress grid is shown right after the thread starts; progress arrives later
            // through SetDownloadProgress.
            tdown = new Thread(new ParameterizedThreadStart(ThreadDownFileMethod));
            tdown.IsBackground = true;
            tdown.Start(this);
            showorhide(1);
        }

        private void ThreadDownFileMethod(object data)
        {
            MainWindow mainWnd = (MainWindow)data;
            mainWnd.Ftype = 1;
            string localFilePath = FsDownPath + "WBUpdatePack.exe";
            RSHttpOperate.DownloadFile(mainWnd.FsUpdateexe, localFilePath, mainWnd);
        }

        /// <summary>
        /// Sets the slider on the UI thread; its ValueChanged handler forwards the value to the
        /// circular bar, which turns 0–100 into an angle.
        /// </summary>
        public void SetDownloadProgress(int n)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                this.controller.Value = n;
            }));
        }

        /// <summary>
        /// Called when the file length could not be obtained. Stage 0 reports that no update is
        /// available, stage 1 shows the failure message, and both hide the update button.
        /// </summary>
        public void ShowTypeTip()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (Ftype == 0)
                {
                    gridCheck.Visibility = Visibility.Collapsed;
                    gridchosedown.Visibility = Visibility.Visible;
                    griddown.Visibility = Visibility.Collapsed;
                    this.lblUpdatetip.Text = Application.Current.FindResource("Hint_3").ToString();
                    btnupdate.Visibility = Visibility.Collapsed;
                }
                if (1 == Ftype)
                {

                    gridCheck.Visibility = Visibility.Collapsed;
                    gridchosedown.Visibility = Visibility.Visible;
                    griddown.Visibility = Visibility.Collapsed;
                    this.lblUpdatetip.Text = Application.Current.FindResource("Msg_1").ToString();
                    btnupdate.Visibility = Visibility.Collapsed;
                }

            }));
        }
        /// <summary>
        /// Runs on the UI thread after the package download finishes. If the package exists, every
        /// running process whose name matches MainApp.s_Runexe without its extension is killed,
        /// ignoring failures, and then the package is started. Otherwise a failure message is
        /// shown. The window closes in both cases.
        /// </summary>
        public void CompleteNow()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                gridshow.Visibility = Visibility.Collapsed;
                imgComplete.Visibility = Visibility.Visible;
                lblcurversion.Content = Application.Current.FindResource("Hint_8").ToString();
                this.Topmost = false;
                if (System.IO.File.Exists(FsDownPath + "WBUpdatePack.exe"))
                {
                    if (!string.IsNullOrEmpty(MainApp.s_Runexe))
                    {
                        foreach (Process runProcess in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(MainApp.s_Runexe)))
                        {
                            try
                            {
                                runProcess.Kill();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    System.Diagnostics.Process.Start(FsDownPath + "WBUpdatePack.exe");
                    
                }
                else
                {
                    //下载失败 提示
                    MessageBox.Show( Application.Current.FindResource("Msg_1").ToString());
                }
                this.Close();
            }));
        }

        /// <summary>
        /// The slider value is truncated to an int before being passed on; for example 37.9 becomes
        /// 37.
        /// </summary>
        private void Controller_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            FoCicleBarControl.setPercent((int)(this.controller.Value));
        }

        /// <summary>
        /// Runs the command through cmd /c with no window and returns everything written to
        /// standard output, or null if starting or reading throws; standard error is redirected but
        /// not read.
        /// </summary>
        public string RunCmd(string command)
        {
            try
            {
                Process pc = new Process();
                pc.StartInfo.FileName = "cmd.exe";
                pc.StartInfo.Arguments = "/c " + command;
                pc.StartInfo.UseShellExecute = false;
                pc.StartInfo.RedirectStandardInput = true;
                pc.StartInfo.RedirectStandardOutput = true;
                pc.StartInfo.RedirectStandardError = true;
                pc.StartInfo.CreateNoWindow = true;
                pc.Start();
                return pc.StandardOutput.ReadToEnd();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void Imgclose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (FoCicleBarControl != null)
            {
                FoCicleBarControl = null;
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

    }
}
