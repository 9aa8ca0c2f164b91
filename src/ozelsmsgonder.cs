/*
 * Sends one SMS for each grid row, each with its own text: Gonder walks the rows bound to
 * GSM_Numbers_Private items, fills the template in mesaj through Doldur, passes it to Istek, and
 * adds up the counts from OK answers.
 */
using System;
using System.Windows.Forms;

namespace SyvoDor
{
    // smsgonder whose message is a template: each row gets its own text
    public class ozelsmsgonder : smsgonder
    {
        private System.Windows.Forms.Label label1;

        public ozelsmsgonder()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 240);
            this.label1.Size = new System.Drawing.Size(460, 20);
            this.label1.Text = "Mesajdaki [Alan1]…[Alan16] yerine satırın A…P sütunları yazılır.";
            // 
            // ozelsmsgonder
            // 
            this.Controls.Add(this.label1);
            this.Text = "ÖZEL SMS GÖNDER";
        }

        // One message a row; returns how many the provider accepted, or its HATA answer
        protected override string Gonder()
        {
            int gonderilen = 0;
            foreach (DataGridViewRow row in numbers_grid.Rows)
            {
                AddinModule.GSM_Numbers_Private satir = (AddinModule.GSM_Numbers_Private)row.DataBoundItem;
                // Only the message is escaped; the numbers go into the query as they stand.
                string cevap = Istek("send", "&numbers=" + satir.Numaralar + "&message=" + Uri.EscapeDataString(Doldur(mesaj.Text, satir)));
                if (!cevap.StartsWith("OK"))
                {
                    // Stops at the first answer that isn't OK and returns it, so rows already sent
                    // aren't counted in any result.
                    return cevap;
                }
                // For the answer "OK 3", Substring(3) gives "3", which adds 3.
                gonderilen += int.Parse(cevap.Substring(3));
            }
            return gonderilen + " mesaj gönderildi";
        }

        // [Alan1]…[Alan16] in the text stand for the row's fields
        public static string Doldur(string mesaj, AddinModule.GSM_Numbers_Private satir)
        {
            for (int k = 1; k <= 16; k++)
            {
                // Each property Alan1…Alan16 is read by reflection, so [Alan3] becomes the row's
                // Alan3 value.
                mesaj = mesaj.Replace("[Alan" + k + "]", (string)typeof(AddinModule.GSM_Numbers_Private).GetProperty("Alan" + k).GetValue(satir, null));
            }
            return mesaj;
        }
    }
}
