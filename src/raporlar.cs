/*
 * A report window. On load it asks the provider for "report" through smsgonder.Istek and shows
 * each answer line as a date, number and message row; an answer starting with HATA goes to a
 * message box instead.
 */
using System;
using System.Windows.Forms;

namespace SyvoDor
{
    // What the provider has sent for this account
    public class raporlar : Form
    {
        private System.Windows.Forms.DataGridView rapor_grid;

        public raporlar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.rapor_grid = new System.Windows.Forms.DataGridView();
            // 
            // rapor_grid
            // 
            this.rapor_grid.AllowUserToAddRows = false;
            this.rapor_grid.ColumnCount = 3;
            this.rapor_grid.Columns[0].HeaderText = "Tarih";
            this.rapor_grid.Columns[1].HeaderText = "Numara";
            this.rapor_grid.Columns[2].HeaderText = "Mesaj";
            this.rapor_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rapor_grid.ReadOnly = true;
            // 
            // raporlar
            // 
            this.ClientSize = new System.Drawing.Size(560, 360);
            this.Controls.Add(this.rapor_grid);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SMS RAPORLARI";
            this.Load += new System.EventHandler(this.raporlar_Load);
        }

        private void raporlar_Load(object sender, EventArgs e)
        {
            string cevap = smsgonder.Istek("report", "");
            if (cevap.StartsWith("HATA"))
            {
                MessageBox.Show(cevap);
                return;
            }
            foreach (string satir in cevap.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // A limit of 3 keeps any later semicolons inside the message, e.g.
                // "…;905441234567;Rapor; deneme" gives the message "Rapor; deneme".
                rapor_grid.Rows.Add(satir.TrimEnd('\r').Split(new[] { ';' }, 3));
            }
        }
    }
}
