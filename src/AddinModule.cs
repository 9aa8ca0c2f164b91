/*
 * Adds an Excel ribbon tab whose buttons read one column of the user's cell selection and collect
 * the phone or ID numbers found there, then hand that list to a dialog form through its
 * numbers_grid_DataSource property. The four send handlers share one sequence: start the splash
 * thread, require non-empty user_name and user_pass settings, read the mukerrer setting into
 * mukcontrol, scan rows downward from the selection, then show smsgonder, ozelsmsgonder or Inform.
 * The plain handlers store only the number in a GSM_Numbers, and the ozel handlers also copy
 * columns 1 to 16 of the same row into a GSM_Numbers_Private. The instance lists numbers and
 * numbers_priv are cleared at the start of each scan, and the static stopporg flag can end a scan
 * early. When an Excel window activates, DecryptIt turns the stored settings into the static
 * Cuser_name and Cuser_pass, and EncryptIt produces that same Base64 format.
 */
using System;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data;
using Excel = Microsoft.Office.Interop.Excel;
using System.Data.SqlClient;
using System.IO;

namespace SyvoDor
{
    /// <summary>
    /// The ProgId and Guid give this class its COM identity, and AddinRegister and AddinUnregister
    /// use that identity when the assembly is registered or unregistered with COM. Changing either
    /// value makes Office find the add-in under a different identity.
    /// </summary>
    [ProgId("SyvoDor.AddinModule")]
    [Guid("90AB1375-A3EE-4EBE-9CB4-94CA25EDD975")]
    public class AddinModule : ADXAddinModule
    {
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTab1;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup1;
        private AddinExpress.MSO.ADXRibbonButton smsgonder;
        /// <summary>
        /// Supplies the ribbon button icons: each button's Image property in InitializeComponent is
        /// an index into this list, in the order the key names are set there.
        /// </summary>
        private System.Windows.Forms.ImageList ımageList1;
        private AddinExpress.MSO.ADXRibbonButton ayarlar;
        private AddinExpress.MSO.ADXRibbonButton raporlar;
        private AddinExpress.MSO.ADXRibbonButton tcsmsgonder;
        private AddinExpress.MSO.ADXRibbonButton tcozelsmsgonder;
        /// <summary>
        /// Holds the user name in plain text after adxExcelEvents_WindowActivate decrypts the
        /// user_name setting. It is static so other forms can read it without this instance, and it
        /// stays null until a window activates while the setting is non-empty.
        /// </summary>
        public static string Cuser_name;
        /// <summary>
        /// Holds the password decrypted from user_pass, filled at the same point and under the same
        /// conditions as Cuser_name.
        /// </summary>
        public static string Cuser_pass;
        /// <summary>
        /// Collects the results of smsgonder_OnClick and tcsmsgonder_OnClick and is cleared at the
        /// start of each of their scans. When mukcontrol is 0 the form receives this same list
        /// object rather than a new list.
        /// </summary>
        List<GSM_Numbers> numbers = new List<GSM_Numbers>();
        /// <summary>
        /// Collects the results of the two ozel handlers: each entry pairs a number with the text
        /// of columns 1 to 16 of its row. It is cleared at the start of each of their scans.
        /// </summary>
        List<GSM_Numbers_Private> numbers_priv = new List<GSM_Numbers_Private>();
        /// <summary>
        /// A scan loop tests this flag at the top of every row. When it reads 1 the loop resets it
        /// to 0 and leaves, so the next scan starts unstopped, and the numbers gathered so far are
        /// still shown.
        /// </summary>
        public static int stopporg = 0;
        
        /// <summary>
        /// Set from the mukerrer setting by each send handler: 0 passes every match, repeats
        /// included, and 1 keeps only the first row for each number. A setting other than "true" or
        /// "false" leaves the last value in place, which starts as 0.
        /// </summary>
        public int mukcontrol;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroup2;
        private AddinExpress.MSO.ADXRibbonButton ozelsmsgonder;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator1;
        private AddinExpress.MSO.ADXRibbonSeparator adxRibbonSeparator4;
        /// <summary>
        /// Its WindowActivate event is the only point where the stored credentials are decrypted
        /// into Cuser_name and Cuser_pass.
        /// </summary>
        private AddinExpress.MSO.ADXExcelAppEvents adxExcelEvents;
        private System.ComponentModel.IContainer components;

        
        
        public AddinModule()
        {
            
            
            InitializeComponent();
        }

        /// <summary>
        /// Builds one ribbon tab with two groups, shown on the workbook, worksheet and chart
        /// ribbons, and attaches each button's OnClick to its handler below. Every control is
        /// created with the shared components container, so it is released together with the
        /// module. The handler for the Excel WindowActivate event is also attached here, which is
        /// what keeps the static credentials current.
        /// </summary>
        private void InitializeComponent()
        {
            
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));

           this.adxRibbonTab1 = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroup1 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.ayarlar = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.ımageList1 = new System.Windows.Forms.ImageList(this.components);
            this.adxRibbonGroup2 = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.smsgonder = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator1 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.ozelsmsgonder = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonSeparator4 = new AddinExpress.MSO.ADXRibbonSeparator(this.components);
            this.raporlar = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.tcsmsgonder = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.tcozelsmsgonder = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxExcelEvents = new AddinExpress.MSO.ADXExcelAppEvents(this.components);
            // 
            // adxRibbonTab1
            // 
            this.adxRibbonTab1.Caption = "SyvoDor";
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup1);
            this.adxRibbonTab1.Controls.Add(this.adxRibbonGroup2);
            this.adxRibbonTab1.Id = "adxRibbonTab_f551bb1fbcf24552bf9dd6bbcec6f057";
            this.adxRibbonTab1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            // 
            // adxRibbonGroup1
            // 
            this.adxRibbonGroup1.Caption = "Kullanıcı İşlemleri";
            this.adxRibbonGroup1.Controls.Add(this.ayarlar);
            this.adxRibbonGroup1.Id = "adxRibbonGroup_225bcfaf7d42452b9d900b6a31f63abe";
            this.adxRibbonGroup1.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            // 
            // ayarlar
            // 
            this.ayarlar.Caption = "Kullanıcı Ayarlar";
            this.ayarlar.Id = "adxRibbonButton_78f0b917b5d54c12910328cc65317054";
            this.ayarlar.Image = 3;
            this.ayarlar.ImageList = this.ımageList1;
            this.ayarlar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ayarlar.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.ayarlar.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcBig;
            this.ayarlar.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ayarlar_OnClick);
            // 
            // ımageList1
            // 
            this.ımageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ımageList1.ImageStream")));
            this.ımageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.ımageList1.Images.SetKeyName(0, "custom-reports-icon.png");
            this.ımageList1.Images.SetKeyName(1, "email-send-icon.png");
            this.ımageList1.Images.SetKeyName(2, "logo.png");
            this.ımageList1.Images.SetKeyName(3, "psd-hammer-wrench-icon.png");
            this.ımageList1.Images.SetKeyName(4, "email-send-icon2.png");
            this.ımageList1.Images.SetKeyName(5, "email-send-icon3.png");
            this.ımageList1.Images.SetKeyName(6, "email-send-icon4.png");
            // 
            // adxRibbonGroup2
            // 
            this.adxRibbonGroup2.Caption = "SMS İşlemleri";
            this.adxRibbonGroup2.Controls.Add(this.smsgonder);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonSeparator1);
            this.adxRibbonGroup2.Controls.Add(this.ozelsmsgonder);
            this.adxRibbonGroup2.Controls.Add(this.adxRibbonSeparator4);
            this.adxRibbonGroup2.Controls.Add(this.raporlar);
            this.adxRibbonGroup2.Controls.Add(this.tcsmsgonder);
            this.adxRibbonGroup2.Controls.Add(this.tcozelsmsgonder);
            this.adxRibbonGroup2.Id = "adxRibbonGroup_2a112868024642978fdd4c59219c9840";
            this.adxRibbonGroup2.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroup2.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            // 
            // smsgonder
            // 
            this.smsgonder.Caption = "SMS Gönder";
            this.smsgonder.Id = "adxRibbonButton_65a5a20d8d8a483cbac077526b328376";
            this.smsgonder.Image = 1;
            this.smsgonder.ImageList = this.ımageList1;
            this.smsgonder.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.smsgonder.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.smsgonder.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcBig;
            this.smsgonder.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.smsgonder_OnClick);
            // 
            // adxRibbonSeparator1
            // 
            this.adxRibbonSeparator1.Id = "adxRibbonSeparator_70ea8195cdc94fa39fcd3940e02acb50";
            this.adxRibbonSeparator1.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            // 
            // ozelsmsgonder
            // 
            this.ozelsmsgonder.Caption = "Özel SMS Gönder";
            this.ozelsmsgonder.Id = "adxRibbonButton_502100ae133642bba538310dea6ab78b";
            this.ozelsmsgonder.Image = 5;
            this.ozelsmsgonder.ImageList = this.ımageList1;
            this.ozelsmsgonder.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ozelsmsgonder.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.ozelsmsgonder.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcBig;
            this.ozelsmsgonder.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ozelsmsgonder_OnClick);
            // 
            // adxRibbonSeparator4
            // 
            this.adxRibbonSeparator4.Id = "adxRibbonSeparator_5102c9c58c084856979775710df9029e";
            this.adxRibbonSeparator4.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.adxRibbonSeparator4.Visible = false;
            // 
            // raporlar
            // 
            this.raporlar.Caption = "SMS Raporları";
            this.raporlar.Id = "adxRibbonButton_133254d202e744db96d9dcc49597b0c7";
            this.raporlar.Image = 0;
            this.raporlar.ImageList = this.ımageList1;
            this.raporlar.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.raporlar.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.raporlar.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcBig;
            this.raporlar.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.raporlar_OnClick);
            // 
            // tcsmsgonder
            // 
            this.tcsmsgonder.Caption = "TC SMS Gönder";
            this.tcsmsgonder.Id = "adxRibbonButton_3c1f0e9a7b2d4e6f8a9b0c1d2e3f4a5b";
            this.tcsmsgonder.Image = 4;
            this.tcsmsgonder.ImageList = this.ımageList1;
            this.tcsmsgonder.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tcsmsgonder.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.tcsmsgonder.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcBig;
            this.tcsmsgonder.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.tcsmsgonder_OnClick);
            // 
            // tcozelsmsgonder
            // 
            this.tcozelsmsgonder.Caption = "TC Özel SMS Gönder";
            this.tcozelsmsgonder.Id = "adxRibbonButton_9d8e7f6a5b4c4d3e9f2a1b0c9d8e7f6a";
            this.tcozelsmsgonder.Image = 6;
            this.tcozelsmsgonder.ImageList = this.ımageList1;
            this.tcozelsmsgonder.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tcozelsmsgonder.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.adxrbExcelWorkbook | AddinExpress.MSO.ADXRibbons.adxrbExcelWorksheet)
                        | AddinExpress.MSO.ADXRibbons.adxrbExcelChart));
            this.tcozelsmsgonder.Size = AddinExpress.MSO.ADXRibbonXControlSize.adxrcBig;
            this.tcozelsmsgonder.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.tcozelsmsgonder_OnClick);
            // 
            // adxExcelEvents
            // 
            this.adxExcelEvents.WindowActivate += new AddinExpress.MSO.ADXHostWindow_EventHandler(this.adxExcelEvents_WindowActivate);
            // 
            // AddinModule
            // 
            this.AddinName = "SyvoDor";
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;

        }

        #region Add-in Express automatic code

        // Required by Add-in Express - do not modify
        // the methods within this region

        public override System.ComponentModel.IContainer GetContainer()
        {
            // Creates the container on demand if Add-in Express asks for it before
            // InitializeComponent has run, so this getter never returns null.
            if (components == null)
                components = new System.ComponentModel.Container();
            return components;
        }


        /// <summary>
        /// Called by COM registration tools when the assembly is registered. ADXRegister writes the
        /// entries Office needs in order to find and load the add-in.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(System.Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        /// <summary>
        /// The counterpart of AddinRegister, called when the assembly is unregistered, so the
        /// add-in's registration entries are removed.
        /// </summary>
        [ComUnregisterFunction]
        public static void AddinUnregister(System.Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        /// <summary>
        /// Gives static access to the loaded module. The as cast yields null when the running
        /// module is not an AddinModule.
        /// </summary>
        public static new AddinModule CurrentInstance
        {
            get
            {
                return ADXAddinModule.CurrentInstance as AddinModule;
            }
        }

        #endregion

        /// <summary>
        /// Every send handler dereferences this for Selection, ActiveSheet and Cells. It yields
        /// null when the host is not Excel, and SupportedApps restricts the add-in to Excel.
        /// </summary>
        public Excel._Application ExcelApp
        {
            get { return HostApplication as Excel._Application; }
        }

        /// <summary>
        /// Runs on the thread that each send handler starts first, so the splash form stays
        /// responsive while the handler blocks the Excel thread with its scan. The handlers set the
        /// static stopsplash flag to 1 when they return early because credentials are missing.
        /// </summary>
        private void splash()
        {

            // A background thread does not keep the process alive, so this splash thread cannot
            // stop Excel from closing.
            Thread.CurrentThread.IsBackground = true;
            splashsceen newSplash = new splashsceen();
            // Clears any 1 left in stopsplash by an earlier handler that returned because
            // credentials were missing, before the modal show begins.
            splashsceen.stopsplash = 0;
            newSplash.ShowDialog();
            // Once the dialog returns, this starts a message loop on the splash thread. The
            // handlers call Application.Exit after their scan, which tells running message loops
            // to end.
            Application.Run();
        }
        /// <summary>
        /// Sends a POST whose body is empty, so any parameters must travel in uriString itself. The
        /// whole response body is returned as text with surrounding white space trimmed.
        /// </summary>
        internal string HttpPost(string uriString)
        {       
            System.Net.WebRequest webRequest = System.Net.WebRequest.Create(uriString);
            webRequest.ContentType = "application/x-www-form-urlencoded";
            webRequest.Method = "POST";
            // Opening and at once closing the request stream sends a zero-length body before the
            // response is requested.
            webRequest.GetRequestStream().Close();      
            // The response is disposed when the block ends, and the reader is disposed when the
            // string has been read.
            using (System.Net.WebResponse webResponse = webRequest.GetResponse())
            {
                if (webResponse==null) {return "";}
                using (System.IO.StreamReader sr = new System.IO.StreamReader(webResponse.GetResponseStream()))
                    return sr.ReadToEnd().Trim();
            }
        }
        /// <summary>
        /// Gathers mobile numbers from the selected column and opens smsgonder with them. Numbers
        /// are written in a single 12-digit form, so the same number typed in different styles
        /// counts as a repeat.
        /// </summary>
        private void smsgonder_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {

            // The splash thread starts before the credential check, so every early return below
            // has to signal it through stopsplash.
            Thread newSplash = new Thread(new ThreadStart(splash));
            newSplash.Start();
            
            bool credentials_found = true;

            // Both settings hold the Base64 strings that DecryptIt reads, and an empty string in
            // either one counts as missing credentials.
            string username_ks = System.Configuration.ConfigurationManager.AppSettings["user_name"];
            string userpass_ks = System.Configuration.ConfigurationManager.AppSettings["user_pass"];

            if (username_ks == "")
            {
                credentials_found = false;
            }
            if (userpass_ks == "")
            {
                credentials_found = false;
            }

            // With credentials missing, the handler signals the splash form, explains the problem,
            // opens the ayarlar form as a modal dialog and returns without scanning.
            if (credentials_found == false)
            {
                splashsceen.stopsplash = 1;
                MessageBox.Show("Kullanıcı Bilgileri Bulunamadı");
                ayarlar newchild = new ayarlar();
                newchild.ShowDialog();
                newchild.Dispose();
                return;
            }

            // Only the exact strings "false" and "true" change mukcontrol. Any other value keeps
            // the previous setting.
            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "false")
            {
                mukcontrol = 0;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "true")
            {
                mukcontrol = 1;
            }
            // Only the first column of the selection is read. The scan starts at the selection's
            // top row in that column and moves down one row at a time.
            Microsoft.Office.Interop.Excel.Range rng = ExcelApp.Selection as Excel.Range;
            Excel.Worksheet xWSheet = (Excel.Worksheet)ExcelApp.ActiveSheet;
            // i counts the rows read so far and is compared with the selection's row count. For a
            // selection of B5:B9, rows 5 to 9 are read, and after row 9 i becomes 6, which is more
            // than 5.
            int i = 1;
            int sayirows = rng.Row;
            numbers.Clear();

            // Counts empty cells in a row, but a filled cell resets it to 1, not 0. After a filled
            // cell, the 99th following empty cell brings it to 100 and ends the scan. At the very
            // start of the selection, 100 empty cells are needed.
            int nullcount = 0;

            Cursor.Current = Cursors.WaitCursor;
            splashsceen.Bekle();
            
            // The breaks inside the loop end the scan: when stopporg is set, when nullcount
            // reaches 100, or when as many rows have been read as the selection holds.
            while ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value != null || (ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value != "")
            {
                if (stopporg == 1)
                {
                    stopporg = 0;
                    break;
                }
                if ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null)
                {
                    nullcount++;
                }
                else
                {
                    nullcount = 1;
                }
                if (nullcount == 100)
                {
                    break;
                }
                
                    // Value2 gives the raw cell value: a number cell arrives as a double, and its
                    // ToString gives digits such as "5321234567". An empty cell becomes an empty
                    // string, which later fails the length test and adds nothing.
                    string numara = (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2.ToString();

                    // Removes every character that is not a digit, so "+90 (532) 123 45 67"
                    // becomes "905321234567".
                    numara = System.Text.RegularExpressions.Regex.Replace(numara, @"[^\d]", "");
                    
                    // Only 10 to 12 digits are considered, and the three forms below are brought
                    // to one 12-digit form starting with 90. Since the lengths differ, at most one
                    // entry is added per row. Any other digit string is dropped without a message.
                    if (numara.Length < 13 && numara.Length > 9)
                    {
                        if (numara.Length == 12 && numara.Substring(0, 3) == "905")
                        {

                            numbers.Add(new GSM_Numbers
                            {
                                Numaralar = numara
                            });
                        }
                        // An 11-digit "05321234567" gets a leading 9 and becomes "905321234567".
                        if (numara.Length == 11 && numara.Substring(0, 2) == "05")
                        {

                            numbers.Add(new GSM_Numbers
                            {
                                Numaralar = "9" + numara
                            });
                        }
                        // A 10-digit "5321234567" gets a leading 90 and becomes "905321234567".
                        if (numara.Length == 10 && numara.Substring(0, 1) == "5")
                        {

                            numbers.Add(new GSM_Numbers
                            {
                                Numaralar = "90" + numara
                            });
                        }

                    }
              

                sayirows++;
                
                i++;
                if (rng.Rows.Count < i)
                {
                    break;
                }
            }

            // Application.Exit runs before the form is shown, so the splash message loop is told
            // to end before the result dialog opens.
            if (numbers.Count > 0)
            {
                Application.Exit();
                smsgonder numberslist = new smsgonder();

               
              
                if (mukcontrol == 0)
                {
                    
                    numberslist.numbers_grid_DataSource = numbers;
                }
                if (mukcontrol == 1)
                {

                   
                    // Groups on the normalized string and keeps the first entry of each group, in
                    // sheet order. Cells holding "05321234567" and "5321234567" therefore collapse
                    // into one "905321234567".
                    numberslist.numbers_grid_DataSource = numbers.GroupBy(x => x.Numaralar).Select(g => g.First()).ToList();
                }
                
                // ShowDialog blocks this handler until the form closes, and the form is then
                // disposed.
                numberslist.ShowDialog();
                numberslist.Dispose();





            }
            else
            {
                // When nothing matched, the Inform dialog is shown with its default text.
                Application.Exit();
                Inform numberslistinform = new Inform();
                numberslistinform.ShowDialog();
                numberslistinform.Dispose();
            }




        }



     
       

        /// <summary>
        /// Opens the ayarlar form as a modal dialog with no credential check, so it is always
        /// reachable. The send handlers also open it when credentials are missing.
        /// </summary>
        private void ayarlar_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            ayarlar newchild = new ayarlar();
            newchild.ShowDialog();
            newchild.Dispose();
        }

        /// <summary>
        /// Applies the same credential gate as the send handlers, but without the splash thread, so
        /// no stopsplash signal is needed. It then opens raporlar as a modal dialog.
        /// </summary>
        private void raporlar_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {
            bool credentials_found = true;

            string username_ks = System.Configuration.ConfigurationManager.AppSettings["user_name"];
            string userpass_ks = System.Configuration.ConfigurationManager.AppSettings["user_pass"];

            if (username_ks == "")
            {
                credentials_found = false;
            }
            if (userpass_ks == "")
            {
                credentials_found = false;
            }

            if (credentials_found == false)
            {
                MessageBox.Show("Kullanıcı Bilgileri Bulunamadı");
                ayarlar newchild = new ayarlar();
                newchild.ShowDialog();
                newchild.Dispose();
                return;
            }


            raporlar newchild2 = new raporlar();
            newchild2.ShowDialog();
            newchild2.Dispose();
            

        }

        /// <summary>
        /// Works like smsgonder_OnClick, with the same number rules and exits, but each match also
        /// carries the text of the first 16 columns of its row, and the results go to the
        /// ozelsmsgonder form.
        /// </summary>
        private void ozelsmsgonder_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {

            Thread newSplash = new Thread(new ThreadStart(splash));
            newSplash.Start();

            bool credentials_found = true;

            string username_ks = System.Configuration.ConfigurationManager.AppSettings["user_name"];
            string userpass_ks = System.Configuration.ConfigurationManager.AppSettings["user_pass"];

            if (username_ks == "")
            {
                credentials_found = false;
            }
            if (userpass_ks == "")
            {
                credentials_found = false;
            }

            if (credentials_found == false)
            {

                // Signals the splash thread started above, before the message box and the ayarlar
                // dialog appear.
                splashsceen.stopsplash = 1;
                MessageBox.Show("Kullanıcı Bilgileri Bulunamadı");
                ayarlar newchild = new ayarlar();
                newchild.ShowDialog();
                newchild.Dispose();
                return;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "false")
            {
                mukcontrol = 0;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "true")
            {
                mukcontrol = 1;
            }

            // The number column comes from the selection, while the extra fields below are read
            // from columns 1 to 16 of the active sheet, whatever column was selected.
            Microsoft.Office.Interop.Excel.Range rng = ExcelApp.Selection as Excel.Range;
            Excel.Worksheet xWSheet = (Excel.Worksheet)ExcelApp.ActiveSheet;

            int i = 1;
            int sayirows = rng.Row;
            // Clearing here discards the previous scan's rows, so the list holds only this run's
            // matches.
            numbers_priv.Clear();

           
            int nullcount = 0;


            Cursor.Current = Cursors.WaitCursor;
            splashsceen.Bekle();

           // The breaks inside the loop end the scan, as in smsgonder_OnClick.
           while ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 != null || (ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 != "")
            {




                if (stopporg == 1)
                {
                    stopporg = 0;
                    break;
                }
                if ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null)
                {
                    nullcount++;
                }
                else
                {
                    nullcount = 1;
                }
                if (nullcount == 100)
                {
                    break;
                }


                   string numara = (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2.ToString();
                    // Text is the cell as Excel displays it, so dates, currency and leading zeros
                    // keep their on-screen format. Null is replaced by an empty string, so no Alan
                    // field is null. If the number column lies within columns 1 to 16, its text
                    // appears again in the matching Alan field.
                    string t1 = (xWSheet.Cells[sayirows, 1] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 1] as Excel.Range).Text.ToString();
                    string t2 = (xWSheet.Cells[sayirows, 2] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 2] as Excel.Range).Text.ToString();
                    string t3 = (xWSheet.Cells[sayirows, 3] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 3] as Excel.Range).Text.ToString();
                    string t4 = (xWSheet.Cells[sayirows, 4] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 4] as Excel.Range).Text.ToString();
                    string t5 = (xWSheet.Cells[sayirows, 5] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 5] as Excel.Range).Text.ToString();
                    string t6 = (xWSheet.Cells[sayirows, 6] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 6] as Excel.Range).Text.ToString();
                    string t7 = (xWSheet.Cells[sayirows, 7] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 7] as Excel.Range).Text.ToString();
                    string t8 = (xWSheet.Cells[sayirows, 8] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 8] as Excel.Range).Text.ToString();
                    string t9 = (xWSheet.Cells[sayirows, 9] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 9] as Excel.Range).Text.ToString();
                    string t10 = (xWSheet.Cells[sayirows, 10] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 10] as Excel.Range).Text.ToString();
                    string t11 = (xWSheet.Cells[sayirows, 11] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 11] as Excel.Range).Text.ToString();
                    string t12 = (xWSheet.Cells[sayirows, 12] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 12] as Excel.Range).Text.ToString();
                    string t13 = (xWSheet.Cells[sayirows, 13] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 13] as Excel.Range).Text.ToString();
                    string t14 = (xWSheet.Cells[sayirows, 14] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 14] as Excel.Range).Text.ToString();
                    string t15 = (xWSheet.Cells[sayirows, 15] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 15] as Excel.Range).Text.ToString();
                    string t16 = (xWSheet.Cells[sayirows, 16] as Excel.Range).Text == null ? string.Empty : (xWSheet.Cells[sayirows, 16] as Excel.Range).Text.ToString();
                    // Only the number is stripped to digits. The t1 to t16 values keep their
                    // displayed characters.
                    numara = System.Text.RegularExpressions.Regex.Replace(numara, @"[^\d]", "");
                    
                    // Uses the same 10 to 12 digit rule and the same three normalizations as
                    // smsgonder_OnClick. Alan1 to Alan16 map to columns 1 to 16 in order.
                    if (numara.Length < 13 && numara.Length > 9)
                    {

                        if (numara.Length == 12 && numara.Substring(0, 3) == "905")
                        {

                            numbers_priv.Add(new GSM_Numbers_Private
                            {
                                Numaralar = numara,
                                Alan1 = t1.ToString(),
                                Alan2 = t2.ToString(),
                                Alan3 = t3.ToString(),
                                Alan4 = t4.ToString(),
                                Alan5 = t5.ToString(),
                                Alan6 = t6.ToString(),
                                Alan7 = t7.ToString(),
                                Alan8 = t8.ToString(),
                                Alan9 = t9.ToString(),
                                Alan10 = t10.ToString(),
                                Alan11 = t11.ToString(),
                                Alan12 = t12.ToString(),
                                Alan13 = t13.ToString(),
                                Alan14 = t14.ToString(),
                                Alan15 = t15.ToString(),
                                Alan16 = t16.ToString()
                            });

                        }
                        if (numara.Length == 11 && numara.Substring(0, 2) == "05")
                        {

                            numbers_priv.Add(new GSM_Numbers_Private
                            {
                                Numaralar = "9" + numara,
                                Alan1 = t1.ToString(),
                                Alan2 = t2.ToString(),
                                Alan3 = t3.ToString(),
                                Alan4 = t4.ToString(),
                                Alan5 = t5.ToString(),
                                Alan6 = t6.ToString(),
                                Alan7 = t7.ToString(),
                                Alan8 = t8.ToString(),
                                Alan9 = t9.ToString(),
                                Alan10 = t10.ToString(),
                                Alan11 = t11.ToString(),
                                Alan12 = t12.ToString(),
                                Alan13 = t13.ToString(),
                                Alan14 = t14.ToString(),
                                Alan15 = t15.ToString(),
                                Alan16 = t16.ToString()
                            });
                         }
                        if (numara.Length == 10 && numara.Substring(0,1)=="5")
                        {

                            numbers_priv.Add(new GSM_Numbers_Private
                            {
                                Numaralar = "90" + numara,
                                Alan1 = t1.ToString(),
                                Alan2 = t2.ToString(),
                                Alan3 = t3.ToString(),
                                Alan4 = t4.ToString(),
                                Alan5 = t5.ToString(),
                                Alan6 = t6.ToString(),
                                Alan7 = t7.ToString(),
                                Alan8 = t8.ToString(),
                                Alan9 = t9.ToString(),
                                Alan10 = t10.ToString(),
                                Alan11 = t11.ToString(),
                                Alan12 = t12.ToString(),
                                Alan13 = t13.ToString(),
                                Alan14 = t14.ToString(),
                                Alan15 = t15.ToString(),
                                Alan16 = t16.ToString()
                            });
                         }




                    }
                    
                sayirows++;
                
                i++;
                if (rng.Rows.Count < i)
                {
                    break;
                }

            }


            if (numbers_priv.Count > 0)
            {

                Application.Exit();
                ozelsmsgonder numberslist = new ozelsmsgonder();


                if (mukcontrol == 0)
                {

                    numberslist.numbers_grid_DataSource = numbers_priv;
                }
                if (mukcontrol == 1)
                {

                    // For a repeated number, the first row's 16 field values are kept and later
                    // rows' fields are discarded.
                    numberslist.numbers_grid_DataSource = numbers_priv.GroupBy(x => x.Numaralar).Select(g => g.First()).ToList();
                }

                numberslist.ShowDialog();
                numberslist.Dispose();

            }
            else
            {
                Application.Exit();
                Inform numberslistinform = new Inform();
                numberslistinform.ShowDialog();
                numberslistinform.Dispose();
            }





        }



        /// <summary>
        /// Checks an 11-digit ID number against its two check digits. c1 and c2 drop the last two
        /// digits, and h1 to h9 peel the first nine digits off from the right, so h1 is the leading
        /// digit. d1 is computed from the odd- and even-position sums of those nine digits, and d2
        /// from d1 and the same sums. The number passes when the first nine digits followed by d1
        /// and d2 equal the whole value. Example: 123456789 gives d1 = 10 - (25*3 + 20) % 10 = 5
        /// and d2 = 10 - ((20+5)*3 + 25) % 10 = 10, which becomes 0, so 12345678950 passes.
        /// </summary>
        public static bool TcDogrulaV2(string tcKimlikNo)
        {
            bool sonuc = false;
           

            // Any length other than 11 returns false without parsing. Callers pass strings already
            // reduced to digits, so Int64.Parse receives only digits, and 11 digits always fit in
            // a long.
            if (tcKimlikNo.Length == 11)
            {
                long c1, c2, d1, d2;

                long kim = Int64.Parse(tcKimlikNo);
                c1 = kim / 100; c2 = kim / 100;
                var h9 = c1 % 10; c1 = c1 / 10;
                var h8 = c1 % 10; c1 = c1 / 10;
                var h7 = c1 % 10; c1 = c1 / 10;
                var h6 = c1 % 10; c1 = c1 / 10;
                var h5 = c1 % 10; c1 = c1 / 10;
                var h4 = c1 % 10; c1 = c1 / 10;
                var h3 = c1 % 10; c1 = c1 / 10;
                var h2 = c1 % 10; c1 = c1 / 10;
                var h1 = c1 % 10;
                d1 = 10 - ((h1 + h3 + h5 + h7 + h9) * 3 + h2 + h4 + h6 + h8) % 10;
                if (d1 == 10) d1 = 0;
                d2 = 10 - ((h2 + h4 + h6 + h8 + d1) * 3 + h1 + h3 + h5 + h7 + h9) % 10;
                if (d2 == 10) d2 = 0;   

                // Rebuilding the value as the nine digits times 100 plus d1*10 + d2 and comparing
                // it with kim checks both check digits in one step.
                sonuc = c2 * 100 + d1 * 10 + d2 == kim;
            }

            return sonuc;
        }



        /// <summary>
        /// Works like smsgonder_OnClick, but a cell is kept only when its digits pass TcDogrulaV2,
        /// and the digits are stored unchanged. The form caption and the Inform text are set for
        /// this mode.
        /// </summary>
        private void tcsmsgonder_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {

            Thread newSplash = new Thread(new ThreadStart(splash));
            newSplash.Start();

            bool credentials_found = true;

            string username_ks = System.Configuration.ConfigurationManager.AppSettings["user_name"];
            string userpass_ks = System.Configuration.ConfigurationManager.AppSettings["user_pass"];

            if (username_ks == "")
            {
                credentials_found = false;
            }
            if (userpass_ks == "")
            {
                credentials_found = false;
            }

            if (credentials_found == false)
            {
                // Signals the splash thread before the message box and the ayarlar dialog, as the
                // other handlers do on this path.
                splashsceen.stopsplash = 1;
                MessageBox.Show("Kullanıcı Bilgileri Bulunamadı");
                ayarlar newchild = new ayarlar();
                newchild.ShowDialog();
                newchild.Dispose();
                return;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "false")
            {
                mukcontrol = 0;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "true")
            {
                mukcontrol = 1;
            }
            Microsoft.Office.Interop.Excel.Range rng = ExcelApp.Selection as Excel.Range;
            Excel.Worksheet xWSheet = (Excel.Worksheet)ExcelApp.ActiveSheet;
            int i = 1;
            int sayirows = rng.Row;
            numbers.Clear();
            int nullcount = 0;

            Cursor.Current = Cursors.WaitCursor;
            splashsceen.Bekle();

            // The breaks inside the loop end the scan, as in smsgonder_OnClick.
            while ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value != "")
            {
                if (stopporg == 1)
                {
                    stopporg = 0;
                    break;
                }
                if ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null)
                {
                    nullcount++;
                }
                else
                {
                    nullcount = 1;
                }
                if (nullcount == 100)
                {
                    break;
                }

                // An 11-digit ID stored as a number arrives from Value2 as a double, and its
                // ToString still gives all 11 digits, so numeric and text cells are both accepted.
                string numara = (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2.ToString();

                numara = System.Text.RegularExpressions.Regex.Replace(numara, @"[^\d]", "");

                  // No 10 to 12 digit normalization applies here. Only strings of exactly 11
                  // digits with valid check digits are added.
                  if (TcDogrulaV2(numara))
                    {

                        numbers.Add(new GSM_Numbers
                        {
                            Numaralar = numara
                        });
                    }

              

                sayirows++;
               
                i++;
                if (rng.Rows.Count < i)
                {
                    break;
                }
            }

            if (numbers.Count > 0)
            {
                Application.Exit();
                smsgonder numberslist = new smsgonder();

                // formtext is set before ShowDialog, so the dialog opens with the ID-number
                // caption instead of its default.
                numberslist.formtext = "TC NO SMS GÖNDER"; 

                if (mukcontrol == 0)
                {

                    numberslist.numbers_grid_DataSource = numbers;
                }
                if (mukcontrol == 1)
                {


                    // Repeats are detected on the exact 11-digit string, and the first row's entry
                    // is kept.
                    numberslist.numbers_grid_DataSource = numbers.GroupBy(x => x.Numaralar).Select(g => g.First()).ToList();
                }

                numberslist.ShowDialog();
                numberslist.Dispose();





            }
            else
            {
                Application.Exit();
                Inform numberslistinform = new Inform();

                // Replaces the Inform default message, because in this mode nothing matched the ID
                // check.
                numberslistinform.labeltext = "Seçtiğiniz Alanda Geçerli bir TC Kimlik No Bulunamadı.";

                numberslistinform.ShowDialog();
                numberslistinform.Dispose();
            }




        }

        /// <summary>
        /// Combines tcsmsgonder_OnClick's ID check with ozelsmsgonder_OnClick's 16 extra fields. It
        /// reads those fields through Value2 rather than Text, so they hold raw values: a date
        /// arrives as its serial number and a formatted number loses its formatting.
        /// </summary>
        private void tcozelsmsgonder_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
        {

            Thread newSplash = new Thread(new ThreadStart(splash));
            newSplash.Start();

            bool credentials_found = true;

            string username_ks = System.Configuration.ConfigurationManager.AppSettings["user_name"];
            string userpass_ks = System.Configuration.ConfigurationManager.AppSettings["user_pass"];

            if (username_ks == "")
            {
                credentials_found = false;
            }
            if (userpass_ks == "")
            {
                credentials_found = false;
            }

            if (credentials_found == false)
            {

                // Signals the splash thread before the message box and the ayarlar dialog are
                // shown.
                splashsceen.stopsplash = 1;
                MessageBox.Show("Kullanıcı Bilgileri Bulunamadı");
                ayarlar newchild = new ayarlar();
                newchild.ShowDialog();
                newchild.Dispose();
                return;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "false")
            {
                mukcontrol = 0;
            }

            if (System.Configuration.ConfigurationManager.AppSettings["mukerrer"] == "true")
            {
                mukcontrol = 1;
            }

            Microsoft.Office.Interop.Excel.Range rng = ExcelApp.Selection as Excel.Range;
            Excel.Worksheet xWSheet = (Excel.Worksheet)ExcelApp.ActiveSheet;

            int i = 1;
            int sayirows = rng.Row;
            numbers_priv.Clear();

            int nullcount = 0;


            Cursor.Current = Cursors.WaitCursor;
            splashsceen.Bekle();

            // The breaks inside the loop end the scan, as in smsgonder_OnClick.
            while ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 != "")
            {

                if (stopporg == 1)
                {
                    stopporg = 0;
                    break;
                }
                if ((ExcelApp.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null)
                {
                    nullcount++;
                }
                else
                {
                    nullcount = 1;
                }
                if (nullcount == 100)
                {
                    break;
                }


                string numara = (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, rng.Column] as Excel.Range).Value2.ToString();
                // Raw Value2 values are stored as strings, with null replaced by an empty string,
                // so the output differs from ozelsmsgonder_OnClick for any formatted cell.
                string t1 = (xWSheet.Cells[sayirows, 1] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 1] as Excel.Range).Value2.ToString();
                string t2 = (xWSheet.Cells[sayirows, 2] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 2] as Excel.Range).Value2.ToString();
                string t3 = (xWSheet.Cells[sayirows, 3] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 3] as Excel.Range).Value2.ToString();
                string t4 = (xWSheet.Cells[sayirows, 4] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 4] as Excel.Range).Value2.ToString();
                string t5 = (xWSheet.Cells[sayirows, 5] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 5] as Excel.Range).Value2.ToString();
                string t6 = (xWSheet.Cells[sayirows, 6] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 6] as Excel.Range).Value2.ToString();
                string t7 = (xWSheet.Cells[sayirows, 7] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 7] as Excel.Range).Value2.ToString();
                string t8 = (xWSheet.Cells[sayirows, 8] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 8] as Excel.Range).Value2.ToString();
                string t9 = (xWSheet.Cells[sayirows, 9] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 9] as Excel.Range).Value2.ToString();
                string t10 = (xWSheet.Cells[sayirows, 10] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 10] as Excel.Range).Value2.ToString();
                string t11 = (xWSheet.Cells[sayirows, 11] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 11] as Excel.Range).Value2.ToString();
                string t12 = (xWSheet.Cells[sayirows, 12] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 12] as Excel.Range).Value2.ToString();
                string t13 = (xWSheet.Cells[sayirows, 13] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 13] as Excel.Range).Value2.ToString();
                string t14 = (xWSheet.Cells[sayirows, 14] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 14] as Excel.Range).Value2.ToString();
                string t15 = (xWSheet.Cells[sayirows, 15] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 15] as Excel.Range).Value2.ToString();
                string t16 = (xWSheet.Cells[sayirows, 16] as Excel.Range).Value2 == null ? string.Empty : (xWSheet.Cells[sayirows, 16] as Excel.Range).Value2.ToString();
                numara = System.Text.RegularExpressions.Regex.Replace(numara, @"[^\d]", "");

                    // Rows whose number fails TcDogrulaV2 are skipped, along with their 16 fields.
                    if (TcDogrulaV2(numara))
                    {

                        numbers_priv.Add(new GSM_Numbers_Private
                        {
                            Numaralar = numara,
                            Alan1 = t1.ToString(),
                            Alan2 = t2.ToString(),
                            Alan3 = t3.ToString(),
                            Alan4 = t4.ToString(),
                            Alan5 = t5.ToString(),
                            Alan6 = t6.ToString(),
                            Alan7 = t7.ToString(),
                            Alan8 = t8.ToString(),
                            Alan9 = t9.ToString(),
                            Alan10 = t10.ToString(),
                            Alan11 = t11.ToString(),
                            Alan12 = t12.ToString(),
                            Alan13 = t13.ToString(),
                            Alan14 = t14.ToString(),
                            Alan15 = t15.ToString(),
                            Alan16 = t16.ToString()
                        });

                    }
                

                sayirows++;
                
                i++;
                if (rng.Rows.Count < i)
                {
                    break;
                }

            }


            if (numbers_priv.Count > 0)
            {
                Application.Exit();
                ozelsmsgonder numberslist = new ozelsmsgonder();

                // Set before ShowDialog, so the ozelsmsgonder dialog opens with the caption for
                // this mode.
                numberslist.formtext = "TC NO ÖZEL SMS GÖNDER";

                if (mukcontrol == 0)
                {

                    numberslist.numbers_grid_DataSource = numbers_priv;
                }
                if (mukcontrol == 1)
                {
                    
                    // Keeps the first row seen for each ID, so the fields of later repeated rows
                    // are dropped.
                    numberslist.numbers_grid_DataSource = numbers_priv.GroupBy(x => x.Numaralar).Select(g => g.First()).ToList();

                }

                numberslist.ShowDialog();
                
                numberslist.Dispose();
            }
            else
            {
                Application.Exit();
                Inform numberslistinform = new Inform();

                numberslistinform.labeltext = "Seçtiğiniz Alanda Geçerli bir TC Kimlik No Bulunamadı.";

                numberslistinform.ShowDialog();
                numberslistinform.Dispose();
            }





        }

        /// <summary>
        /// One list entry for the plain handlers: Numaralar holds either a 12-digit number starting
        /// with 90 or an 11-digit ID number.
        /// </summary>
        public class GSM_Numbers
        {
            public string Numaralar { get; set; }
        }

        /// <summary>
        /// One list entry for the ozel handlers: Numaralar is filled as in GSM_Numbers, and Alan1
        /// to Alan16 hold columns 1 to 16 of the same row as strings. Each handler writes empty
        /// strings rather than null for empty cells.
        /// </summary>
        public class GSM_Numbers_Private
        {
            public string Numaralar { get; set; }
            public string Alan1 { get; set; }
            public string Alan2 { get; set; }
            public string Alan3 { get; set; }
            public string Alan4 { get; set; }
            public string Alan5 { get; set; }
            public string Alan6 { get; set; }
            public string Alan7 { get; set; }
            public string Alan8 { get; set; }
            public string Alan9 { get; set; }
            public string Alan10 { get; set; }
            public string Alan11 { get; set; }
            public string Alan12 { get; set; }
            public string Alan13 { get; set; }
            public string Alan14 { get; set; }
            public string Alan15 { get; set; }
            public string Alan16 { get; set; }


        }
        /// <summary>
        /// Reverses EncryptIt: it decodes the Base64 text, runs DES decryption with the same key
        /// and IV bytes, and reads the result as text. A null or empty input returns an empty
        /// string. Input that is not Base64 makes Convert throw a FormatException, which this
        /// method does not catch.
        /// </summary>
        public static string DecryptIt(string toDecrypt)
        {
            string stringToReturn = string.Empty;
            if (toDecrypt != null && !string.IsNullOrEmpty(toDecrypt))
            {

                try
                {
                    // DES needs a key and an IV of exactly 8 bytes each, and these bytes must
                    // match those in EncryptIt, or decryption fails.
                    byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
                    byte[] IV = System.Text.Encoding.ASCII.GetBytes("IV__HERE");

                    byte[] inputByteArray = Convert.FromBase64String(toDecrypt);

                    MemoryStream ms = new MemoryStream(inputByteArray.Length);
                    System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                    System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateDecryptor(key, IV), System.Security.Cryptography.CryptoStreamMode.Read);

                    // The ciphertext is written into the stream after the CryptoStream wraps it.
                    // This works because the CryptoStream reads from the stream only when the
                    // reader pulls data.
                    ms.Write(inputByteArray, 0, inputByteArray.Length);
                    // Moves the stream back to its start. Without this, the CryptoStream would
                    // read from the end of the stream and return no data.
                    ms.Position = 0;
                    // StreamReader decodes as UTF-8 by default, which matches the UTF-8 bytes that
                    // EncryptIt encrypts.
                    StreamReader ss = new StreamReader(cs);
                    stringToReturn = ss.ReadToEnd();
                    cs.Close();
                    return stringToReturn;
                }
                catch (System.Security.Cryptography.CryptographicException ex)
                {
                    
                    // Decryption errors such as bad padding reach the caller, which for the stored
                    // settings is adxExcelEvents_WindowActivate.
                    throw ex;
                }

            }
            return stringToReturn;
        }

        /// <summary>
        /// Turns a string into its UTF-8 bytes, encrypts them with DES using the fixed key and IV,
        /// and returns Base64 text that DecryptIt accepts. A null or empty input returns an empty
        /// string. The default DES mode pads to whole 8-byte blocks, so the 5-byte "hello" becomes
        /// 8 bytes, or 12 Base64 characters, and an 8-byte input becomes 16 bytes, or 24
        /// characters.
        /// </summary>
        public static string EncryptIt(string toEncrypt)
        {
            string stringToReturn = string.Empty;
            if (!string.IsNullOrEmpty(toEncrypt))
            {
                byte[] key = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
                byte[] IV = System.Text.Encoding.ASCII.GetBytes("IV__HERE");

                MemoryStream ms = new MemoryStream();
                System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                System.Security.Cryptography.CryptoStream cs = new System.Security.Cryptography.CryptoStream(ms, des.CreateEncryptor(key, IV), System.Security.Cryptography.CryptoStreamMode.Write);
                byte[] inputByteArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // Writes the last padded block. Without this call, ms would be missing its final
                // block and DecryptIt would fail on the result.
                cs.FlushFinalBlock();
                stringToReturn = Convert.ToBase64String(ms.ToArray());
            }
            return stringToReturn;
        }

        /// <summary>
        /// Returns true if a TCP connection to a fixed public web host on port 80 opens, and false
        /// on any exception. The connection is closed at once, and the calling thread blocks during
        /// name lookup and connect.
        /// </summary>
        public static bool TcpSocketTest()
        {
            try
            {
                System.Net.Sockets.TcpClient clientSocket = new System.Net.Sockets.TcpClient("www.google.com", 80);
                clientSocket.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Runs on each Excel window activation, so the static credentials follow whatever the
        /// settings hold at the latest activation. An empty setting leaves the previous static
        /// value in place, and any exception from DecryptIt escapes this handler.
        /// </summary>
        private void adxExcelEvents_WindowActivate(object sender, object hostObj, object window)
        {

            string username_ks = System.Configuration.ConfigurationManager.AppSettings["user_name"];
            string userpass_ks = System.Configuration.ConfigurationManager.AppSettings["user_pass"];

            if (username_ks != "")
            {
                Cuser_name = DecryptIt(username_ks);
            }
            if (userpass_ks != "")
            {
                Cuser_pass = DecryptIt(userpass_ks);
            }
        }
    }
}
