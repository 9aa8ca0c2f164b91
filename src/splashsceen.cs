using System;
using System.Threading;
using System.Windows.Forms;

namespace SyvoDor
{
    // Shown from the handler's second thread (AddinModule.splash) while the cells are read.
    // Mono's Windows Forms hangs when two threads do window work at once, so the splash
    // hides and closes on its own thread, and the handler's next window waits for that (Kapanmasini).
    public class splashsceen : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button durdur;
        private static volatile splashsceen acik;
        private static int stop;
        private static readonly ManualResetEvent kapandi = new ManualResetEvent(true);

        // 1 hides the splash that is on screen (waiting for it to open first)
        public static int stopsplash
        {
            get { return stop; }
            set
            {
                stop = value;
                if (value == 1)
                {
                    Gizle();
                    Kapanmasini();
                }
            }
        }

        public splashsceen()
        {
            kapandi.Reset();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.durdur = new System.Windows.Forms.Button();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(200, 20);
            this.label1.Text = "Lütfen bekleyiniz...";
            // 
            // durdur
            // 
            this.durdur.Location = new System.Drawing.Point(70, 45);
            this.durdur.Size = new System.Drawing.Size(80, 25);
            this.durdur.Text = "Durdur";
            this.durdur.Click += new System.EventHandler(this.durdur_Click);
            // 
            // splashsceen
            // 
            this.ClientSize = new System.Drawing.Size(220, 85);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.durdur);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SyvoDor";
            this.Shown += new System.EventHandler(this.splashsceen_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.splashsceen_FormClosing);
        }

        private void durdur_Click(object sender, EventArgs e)
        {
            AddinModule.stopporg = 1;
        }

        // Shown comes before the modal loop has started; the splash counts as open once the loop runs
        private void splashsceen_Shown(object sender, EventArgs e)
        {
            BeginInvoke(new MethodInvoker(delegate { acik = this; }));
        }

        // Application.Exit() on the handler's thread must not close the splash: it is hidden and closed on its own thread
        private void splashsceen_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            if (acik != null)
            {
                Gizle();
            }
        }

        // Waits until the splash is on screen
        public static void Bekle()
        {
            while (acik == null)
            {
                Thread.Sleep(10);
            }
        }

        // Waits until the splash's thread has closed it
        public static void Kapanmasini()
        {
            kapandi.WaitOne();
        }

        // Hides the splash on its thread, which then closes it. The thread, a background one, stays here
        // and pumps no more messages: Mono's Application.ExitThread would end every thread's loop.
        private static void Gizle()
        {
            Bekle();
            splashsceen s = acik;
            s.Invoke(new MethodInvoker(delegate
            {
                s.Hide();
                acik = null;
                s.BeginInvoke(new MethodInvoker(delegate
                {
                    s.Dispose();
                    kapandi.Set();
                    Thread.Sleep(Timeout.Infinite);
                }));
            }));
        }
    }
}
