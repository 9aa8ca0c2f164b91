/*
 * A small fixed dialog with one message and an OK button; by default it says no valid mobile
 * number was found in the selected cells, and labeltext replaces that message.
 */
using System;
using System.Windows.Forms;

namespace SyvoDor
{
    public class Inform : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button tamam;

        public string labeltext
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }

        public Inform()
        {
            splashsceen.Kapanmasini(); // the handler's Application.Exit() has hidden the splash
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tamam = new System.Windows.Forms.Button();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(330, 40);
            this.label1.Text = "Seçtiğiniz Alanda Geçerli bir GSM Numarası Bulunamadı.";
            // 
            // tamam
            // 
            this.tamam.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.tamam.Location = new System.Drawing.Point(135, 60);
            this.tamam.Size = new System.Drawing.Size(80, 25);
            this.tamam.Text = "Tamam";
            // 
            // Inform
            // 
            this.AcceptButton = this.tamam;
            this.ClientSize = new System.Drawing.Size(354, 97);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tamam);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Bilgi";
        }
    }
}
