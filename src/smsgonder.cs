/*
 * A send window. The caller fills the grid through numbers_grid_DataSource and the user types the
 * message. Gönder posts one "send" request and shows the provider's answer under the grid. Istek
 * is the request builder that the report window also uses; it joins the sms_url setting, the
 * operation name, and the account held in AddinModule's Cuser_name and Cuser_pass.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;

namespace SyvoDor
{
    public class smsgonder : Form
    {
        protected System.Windows.Forms.DataGridView numbers_grid;
        private System.Windows.Forms.Label sayi;
        protected System.Windows.Forms.TextBox mesaj;
        private System.Windows.Forms.Button gonder;
        private System.Windows.Forms.Label sonuc;

        public string formtext
        {
            get { return Text; }
            set { Text = value; }
        }

        public object numbers_grid_DataSource
        {
            get { return numbers_grid.DataSource; }
            set
            {
                numbers_grid.DataSource = value;
                // The value must be an IList for the count, so a list of three rows shows "Numara
                // Sayısı: 3".
                sayi.Text = "Numara Sayısı: " + ((System.Collections.IList)value).Count;
            }
        }

        public smsgonder()
        {
            splashsceen.Kapanmasini(); // the handler's Application.Exit() has hidden the splash
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.numbers_grid = new System.Windows.Forms.DataGridView();
            this.sayi = new System.Windows.Forms.Label();
            this.mesaj = new System.Windows.Forms.TextBox();
            this.gonder = new System.Windows.Forms.Button();
            this.sonuc = new System.Windows.Forms.Label();
            // 
            // numbers_grid
            // 
            this.numbers_grid.AllowUserToAddRows = false;
            this.numbers_grid.Location = new System.Drawing.Point(12, 12);
            this.numbers_grid.ReadOnly = true;
            this.numbers_grid.Size = new System.Drawing.Size(460, 200);
            // 
            // sayi
            // 
            this.sayi.Location = new System.Drawing.Point(12, 218);
            this.sayi.Size = new System.Drawing.Size(200, 20);
            // 
            // mesaj
            // 
            this.mesaj.Location = new System.Drawing.Point(12, 262);
            this.mesaj.Multiline = true;
            this.mesaj.Size = new System.Drawing.Size(460, 80);
            // 
            // gonder
            // 
            this.gonder.Location = new System.Drawing.Point(392, 350);
            this.gonder.Size = new System.Drawing.Size(80, 25);
            this.gonder.Text = "Gönder";
            this.gonder.Click += new System.EventHandler(this.gonder_Click);
            // 
            // sonuc
            // 
            this.sonuc.Location = new System.Drawing.Point(12, 355);
            this.sonuc.Size = new System.Drawing.Size(370, 20);
            // 
            // smsgonder
            // 
            this.ClientSize = new System.Drawing.Size(484, 387);
            this.Controls.Add(this.numbers_grid);
            this.Controls.Add(this.sayi);
            this.Controls.Add(this.mesaj);
            this.Controls.Add(this.gonder);
            this.Controls.Add(this.sonuc);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SMS GÖNDER";
        }

        private void gonder_Click(object sender, EventArgs e)
        {
            sonuc.Text = Gonder();
        }

        // The message goes to the first column of every row; returns the provider's answer
        protected virtual string Gonder()
        {
            List<string> numaralar = new List<string>();
            foreach (DataGridViewRow row in numbers_grid.Rows)
            {
                numaralar.Add(row.Cells[0].Value.ToString());
            }
            // The numbers go in unescaped, joined by commas, while the message is escaped, so
            // spaces or an ampersand in it survive the query string.
            return Istek("send", "&numbers=" + string.Join(",", numaralar) + "&message=" + Uri.EscapeDataString(mesaj.Text));
        }

        // <sms_url><islem>?user=…&pass=… through AddinModule's HttpPost
        internal static string Istek(string islem, string parametreler)
        {
            return AddinModule.CurrentInstance.HttpPost(ConfigurationManager.AppSettings["sms_url"] + islem
                + "?user=" + Uri.EscapeDataString(AddinModule.Cuser_name) + "&pass=" + Uri.EscapeDataString(AddinModule.Cuser_pass) + parametreler);
        }
    }
}
