/*
 * A settings dialog. On load it fills its fields from appSettings, decrypting the stored user name
 * and password. Kaydet writes them back encrypted with EncryptIt and saves the file. It also hands
 * the plain values to AddinModule, so later requests use the new account.
 */
using System;
using System.Configuration;
using System.Windows.Forms;

namespace SyvoDor
{
    // The user's account at the SMS provider and the duplicate filter, kept in the add-in's config file
    public class ayarlar : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox user_name;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox user_pass;
        private System.Windows.Forms.CheckBox mukerrer;
        private System.Windows.Forms.Button kaydet;

        public ayarlar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.user_name = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.user_pass = new System.Windows.Forms.TextBox();
            this.mukerrer = new System.Windows.Forms.CheckBox();
            this.kaydet = new System.Windows.Forms.Button();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Size = new System.Drawing.Size(90, 20);
            this.label1.Text = "Kullanıcı Adı";
            // 
            // user_name
            // 
            this.user_name.Location = new System.Drawing.Point(110, 12);
            this.user_name.Size = new System.Drawing.Size(180, 20);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Size = new System.Drawing.Size(90, 20);
            this.label2.Text = "Şifre";
            // 
            // user_pass
            // 
            this.user_pass.Location = new System.Drawing.Point(110, 42);
            this.user_pass.PasswordChar = '*';
            this.user_pass.Size = new System.Drawing.Size(180, 20);
            // 
            // mukerrer
            // 
            this.mukerrer.Location = new System.Drawing.Point(12, 72);
            this.mukerrer.Size = new System.Drawing.Size(278, 20);
            this.mukerrer.Text = "Mükerrer numaraları çıkar";
            // 
            // kaydet
            // 
            this.kaydet.Location = new System.Drawing.Point(210, 100);
            this.kaydet.Size = new System.Drawing.Size(80, 25);
            this.kaydet.Text = "Kaydet";
            this.kaydet.Click += new System.EventHandler(this.kaydet_Click);
            // 
            // ayarlar
            // 
            this.AcceptButton = this.kaydet;
            this.ClientSize = new System.Drawing.Size(302, 137);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.user_name);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.user_pass);
            this.Controls.Add(this.mukerrer);
            this.Controls.Add(this.kaydet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Kullanıcı Ayarlar";
            this.Load += new System.EventHandler(this.ayarlar_Load);
        }

        private void ayarlar_Load(object sender, EventArgs e)
        {
            user_name.Text = AddinModule.DecryptIt(ConfigurationManager.AppSettings["user_name"]);
            user_pass.Text = AddinModule.DecryptIt(ConfigurationManager.AppSettings["user_pass"]);
            // Only the exact string "true" checks the box; a missing key or any other value leaves
            // it unchecked.
            mukerrer.Checked = ConfigurationManager.AppSettings["mukerrer"] == "true";
        }

        private void kaydet_Click(object sender, EventArgs e)
        {
            // The user_name, user_pass and mukerrer keys must already exist in the file, since
            // Settings[key] gives null for a missing key.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings["user_name"].Value = AddinModule.EncryptIt(user_name.Text);
            config.AppSettings.Settings["user_pass"].Value = AddinModule.EncryptIt(user_pass.Text);
            config.AppSettings.Settings["mukerrer"].Value = mukerrer.Checked ? "true" : "false";
            config.Save(ConfigurationSaveMode.Modified);
            // RefreshSection drops the cached section, so the next AppSettings read sees the
            // values just saved.
            ConfigurationManager.RefreshSection("appSettings");
            AddinModule.Cuser_name = user_name.Text;
            AddinModule.Cuser_pass = user_pass.Text;
            Close();
        }
    }
}
