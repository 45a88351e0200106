/*
 * Shows a live round-trip time by running a continuous ping child process on a background thread
 * and parsing each line it prints. OnLoad starts the thread once. AppRunMethod reads the lines,
 * GetTime pulls out the milliseconds and counts misses in outCount, and ShowTime runs on the UI
 * thread to set the icon and text. StopNet, OnClosing or Dispose kill the process and abort the thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;
using System.Drawing;

namespace Client.Pub.NetPing
{
    public partial class NetP : UserControl
    {
        public NetP()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stops a second load from starting another thread, and also serves as the loop flag that
        /// the worker thread polls.
        /// </summary>
        bool running = false;
        Thread tdWork = null;
        protected override void OnLoad(EventArgs e)
        {
            if (!running && !this.DesignMode)
            {
                running = true;
                this.ParentForm.Closing += (sender, args) => OnClosing(args);
                txtWanUrl = "www.baidu.com";
                tdWork = new Thread(AppRunMethod);
                tdWork.Start();
                pingImages[0] = Image.FromFile(Application.StartupPath + @"/Images/sys/pingImg.gif");
                pingImages[1] = Image.FromFile(Application.StartupPath + @"/Images/sys/pingImgNo1.gif");
            }
            base.OnLoad(e);
        }

        public void StopNet()
        {
            if (running)
            {
                running = false;
                StopListent();
                show = 0;
            }
        }

        /// <summary>
        /// 结束的时候
        /// </summary>
        protected void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            StopListent();
        }

        /// <summary>
        /// Starts above 3 so the offline icon shows until the first reply is parsed.
        /// </summary>
        int outCount = 4;
        int show = 0;
        string txtWanUrl = "";
        static Image[] pingImages = new Image[2];
        DateTime curRunTime = new DateTime();

        public DateTime GetCurRunTime
        {
            get
            {
                return this.curRunTime;
            }
        }
        /// <summary>
        /// 执行ping
        /// </summary>
        private void AppRunMethod()
        {
            // With -t ping keeps sending until killed, and -l 1 sends a one-byte payload.
            ProcessStartInfo info = new ProcessStartInfo("Ping.exe", txtWanUrl + " -t -l 1");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            info.CreateNoWindow = true;
            ps = Process.Start(info);
            string line = "";
            int value = 0;
            while (running)
            {
                curRunTime = DateTime.Now;
                line = ps.StandardOutput.ReadLine();
                value = GetTime(line);
                // Controls may only be touched on the UI thread, so Invoke runs ShowTime there and
                // waits until it returns.
                this.Invoke(new DShowTime(ShowTime), value);
                System.Threading.Thread.Sleep(500);
                System.GC.Collect();
            }
        }

        private delegate void DShowTime(int value);

        /// <summary>
        /// 获取时间数
        /// </summary>
        private int GetTime(string line)
        {
            int value = 0;
            if (line != null && line.Trim() != String.Empty)
            {

                // Greedy matching backtracks to the '=' or '<' that precedes "ms". For "time=23ms TTL=52"
                // group 1 is "23", and for "time<1ms" it is "1". A line with no match yields 0.
                Regex r = new Regex(@".*[=<](.*\d+)ms.*");
                int.TryParse(r.Match(line).Groups[1].Value, out value);
                // Header, timeout and error lines all parse to 0 and count as misses. Any reply
                // resets the count.
                if (value == 0) outCount++; else outCount = 0;
                return value;
            }
            else
                return 0;
        }

        /// <summary>
        /// 显示时间
        /// </summary>
        private void ShowTime(int value)
        {
            if (value > 0)
            {
                show = value;
            }

            // show keeps the last positive time, so up to three misses in a row still display it.
            // The fourth miss switches to the offline icon and 0 ms.
            if (outCount <= 3 && show != 0)
            {
                this.pictureBox1.Image = pingImages[0];
                this.labWAN.Text = "网速:" + show.ToString() + " ms";
            }
            else
            {
                this.pictureBox1.Image = pingImages[1];
                this.labWAN.Text = "网速:0 ms";
            }
        }

        /// <summary>
        /// 结束线程
        /// </summary>
        private void StopListent()
        {
            if (ps != null)
            {
                if (!ps.HasExited) ps.Kill();
                // Killing ping first ends its output, so a blocked ReadLine returns before the
                // thread is aborted.
                if (tdWork.IsAlive) tdWork.Abort();
            }
        }

        Process ps = null;
    }
}
