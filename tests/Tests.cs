using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using SyvoDor;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RibbonButtons
{
    /// <summary>
    /// The static constructor runs once for the class, so one provider serves every test and its
    /// record of sent messages keeps growing across them.
    /// </summary>
    static RibbonButtons()
    {
        // the provider stand-in, in a domain of its own, on a port of the tests' own
        new Thread(() =>
        {
            try
            {
                // Port 8095 and the account "test"/"gizli" must match the sms_url and the
                // passwords that Settings writes.
                AppDomain.CreateDomain("SmsProvider").ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SmsProvider.exe"), new[] { "8095", "test", "gizli" });
            }
            catch (AppDomainUnloadedException) { } // the runner unloads it when the tests end
        }) { IsBackground = true }.Start();
        // The wait gives the listener time to start before the first request.
        Thread.Sleep(1000);
    }

    /// <summary>
    /// Open sets this, and Click presses the buttons of the add-in it holds.
    /// </summary>
    AddinModule addin;

    // Stored settings, as the settings dialog keeps them
    static void Settings(string user, string pass, bool mukerrer)
    {
        Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
        config.AppSettings.Settings["user_name"].Value = AddinModule.EncryptIt(user);
        config.AppSettings.Settings["user_pass"].Value = AddinModule.EncryptIt(pass);
        config.AppSettings.Settings["mukerrer"].Value = mukerrer ? "true" : "false";
        config.AppSettings.Settings["sms_url"].Value = "http://127.0.0.1:8095/";
        config.Save(ConfigurationSaveMode.Modified);
        Refresh();
    }

    // What RefreshSection does on .NET; Mono's does nothing, so its cached copy of the file is dropped
    static void Refresh()
    {
        // It clears Mono's cached configuration object through its private "cfg" field. When that
        // field does not exist, only RefreshSection runs.
        object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        FieldInfo cached = system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance);
        if (cached != null) cached.SetValue(system, null);
        ConfigurationManager.RefreshSection("appSettings");
    }

    // The start's steps: the sheet, the selection, the add-in as Excel creates it
    void Open(string range, params string[] rows)
    {
        Excel.Application excel = new Excel.Application();
        Start.Fill(excel, rows);
        excel.Select(range);
        // Start.Open raises WindowActivate, which reads the stored account into AddinModule.
        addin = Start.Open(excel);
    }

    // Clicks a ribbon button; each window it opens is handed to 'act' on the UI thread, then closed.
    // Returns the windows' titles (a message box's type name) and what 'act' said of them.
    List<string> Click(string caption, Func<Form, string> act = null)
    {
        // Forms are tracked by reference, so a window still open on a later tick is reported only
        // once.
        List<Form> seen = new List<Form>();
        List<string> said = new List<string>();
        // A WinForms timer ticks on the UI thread. Start.Click does not return while a window it
        // opened is modal, so the ticks run inside that window's loop, and closing the window lets
        // the click go on.
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
        {
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // The splash is skipped. So are hidden forms and those already handled.
                    if (f is splashsceen || !f.Visible || seen.Contains(f)) continue;
                    seen.Add(f);
                    // A message box is recorded as the word MessageBox rather than by its title.
                    said.Add(f.GetType().Name == "MessageBoxForm" ? "MessageBox" : f.Text);
                    if (act != null) said.Add(act(f));
                    // act may have closed the form already, as Kaydet does, so only a form still
                    // visible is closed here.
                    if (f.Visible) f.Close();
                }
            };
            timer.Start();
            Start.Click(addin, caption);
        }
        return said;
    }

    static T Field<T>(object o, string name)
    {
        // The walk goes up through the base types, because fields such as numbers_grid are
        // declared on smsgonder while the form may be a derived class. A name found in no class
        // ends in a NullReferenceException once t passes object.
        for (Type t = o.GetType(); ; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) return (T)field.GetValue(o);
        }
    }

    static string Rows(DataGridView grid)
    {
        // Cells are joined by ";" and rows by " | ", so two rows of one cell each read
        // "905321234567 | 905331112233".
        return string.Join(" | ", grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join(";", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
    }

    // The property that the grid's column shows, then its rows
    static string Listed(Form f)
    {
        DataGridView grid = Field<DataGridView>(f, "numbers_grid");
        // An example result is "Numaralar: 905321234567 | 905331112233".
        return grid.Columns[0].DataPropertyName + ": " + Rows(grid);
    }

    // Lists the grid, types the message and presses Gönder: "rows => answer"
    static Func<Form, string> Send(string message)
    {
        return f =>
        {
            // Windows other than the send window, such as a message box or Bilgi, add an empty
            // entry.
            if (!(f is smsgonder)) return "";
            Field<TextBox>(f, "mesaj").Text = message;
            Field<Button>(f, "gonder").PerformClick();
            return Rows(Field<DataGridView>(f, "numbers_grid")) + " => " + Field<Label>(f, "sonuc").Text;
        };
    }

    static string Report(Form f)
    {
        return f is raporlar ? Rows(Field<DataGridView>(f, "rapor_grid")) : "";
    }

    [Fact]
    public void Load_ShowsTheTabWithItsGroupsAndButtonsImages()
    {
        // A single empty cell is enough, because only the ribbon is checked.
        Open("A1");
        ADXRibbonTab tab = addin.GetContainer().Components.OfType<ADXRibbonTab>().Single();
        Assert.Equal(new[] { "Kullanıcı İşlemleri", "SMS İşlemleri" }, tab.Controls.Select(g => g.Caption));
        List<ADXRibbonButton> buttons = tab.Controls.SelectMany(g => g.Controls.OfType<ADXRibbonButton>()).ToList();
        Assert.Equal(new[] { "Kullanıcı Ayarlar", "SMS Gönder", "Özel SMS Gönder", "SMS Raporları", "TC SMS Gönder", "TC Özel SMS Gönder" }, buttons.Select(b => b.Caption));
        // This checks that each button's Image index finds a picture in its ImageList.
        Assert.All(buttons, b => Assert.NotNull(b.ImageList.Images[b.Image]));
    }

    [Fact]
    public void WindowActivate_DecryptsTheStoredAccount()
    {
        // Turkish letters must survive the EncryptIt and DecryptIt round trip through the file.
        Settings("Ayşe", "şifre", false);
        // The account is cleared first, so only the WindowActivate raised by Open can fill it.
        AddinModule.Cuser_name = AddinModule.Cuser_pass = null;
        Open("A1");
        Assert.Equal("Ayşe", AddinModule.Cuser_name);
        Assert.Equal("şifre", AddinModule.Cuser_pass);
    }

    [Fact]
    public void Ayarlar_StoresTheAccountEncryptedAndShowsItAgain()
    {
        Settings("", "", false);
        Open("A1");
        Click("Kullanıcı Ayarlar", f =>
        {
            Field<TextBox>(f, "user_name").Text = "test";
            Field<TextBox>(f, "user_pass").Text = "gizli";
            Field<CheckBox>(f, "mukerrer").Checked = true;
            Field<Button>(f, "kaydet").PerformClick();
            return "";
        });
        // Kaydet's RefreshSection does not drop Mono's cached copy, so the file is read again
        // here.
        Refresh();
        // The password must not appear as plain text anywhere in the saved file.
        Assert.DoesNotContain("gizli", File.ReadAllText(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile));
        Assert.Equal("gizli", AddinModule.DecryptIt(ConfigurationManager.AppSettings["user_pass"]));
        Assert.Equal("true", ConfigurationManager.AppSettings["mukerrer"]);
        Assert.Equal("gizli", AddinModule.Cuser_pass);
        // Opening the dialog again shows the decrypted name, read back from the file on load.
        Assert.Equal(new[] { "Kullanıcı Ayarlar", "test" }, Click("Kullanıcı Ayarlar", f => Field<TextBox>(f, "user_name").Text));
    }

    [Fact]
    public void EveryButton_WithoutAnAccount_SaysSoThenOpensAyarlar()
    {
        Settings("", "", false);
        Open("A1", "05321234567");
        foreach (string caption in new[] { "SMS Gönder", "Özel SMS Gönder", "TC SMS Gönder", "TC Özel SMS Gönder", "SMS Raporları" })
            Assert.Equal(new[] { "MessageBox", "Kullanıcı Ayarlar" }, Click(caption));
    }

    [Fact]
    public void SmsGonder_SendsToTheValidMobileNumbersInTheirLongForm()
    {
        Settings("test", "gizli", false);
        // Cleaning and prefixing give 905321234567, 905331112233 and 905441234567. "212 555 1212"
        // is a landline, and "abc", "", the 8-digit and the 13-digit values are dropped. The final
        // 5321234567 repeats the first number and stays because mukerrer is off, so the result is
        // "OK 4".
        Open("A1:A9", "0532 123 45 67", "+90 533 111 22 33", "544-123-4567", "212 555 1212", "abc", "", "53212345", "9053212345678", "5321234567");
        Assert.Equal(new[] { "SMS GÖNDER", "905321234567 | 905331112233 | 905441234567 | 905321234567 => OK 4" }, Click("SMS Gönder", Send("Merhaba")));
    }

    [Fact]
    public void SmsGonder_DropsRepeatsWhenAsked_AndInformsWhenNoNumberIsValid()
    {
        Settings("test", "gizli", true);
        // With mukerrer on, 05321234567 and 5321234567 both become 905321234567 and are listed
        // once.
        Open("A1:A3", "05321234567", "5321234567", "905331112233");
        Assert.Equal(new[] { "SMS GÖNDER", "Numaralar: 905321234567 | 905331112233" }, Click("SMS Gönder", Listed));
        // A selection with no valid mobile number opens the Bilgi notice instead of the send
        // window.
        Open("A1:A2", "212 555 1212", "abc");
        Assert.Equal(new[] { "Bilgi", "Seçtiğiniz Alanda Geçerli bir GSM Numarası Bulunamadı." }, Click("SMS Gönder", f => Field<Label>(f, "label1").Text));
    }

    [Fact]
    public void SmsGonder_ShowsTheProvidersRefusal()
    {
        Settings("test", "yanlış", false);
        Open("A1", "05321234567");
        // Index 1 holds what Send said, and it shows the provider's refusal for the wrong
        // password.
        Assert.Equal("905321234567 => HATA Kullanıcı adı veya şifre hatalı", Click("SMS Gönder", Send("Merhaba"))[1]);
    }

    [Fact]
    public void OzelSmsGonder_SendsEachRowItsOwnText()
    {
        Settings("test", "gizli", false);
        // The "abc" row is dropped. [Alan2] and [Alan3] take the second and third columns of each
        // remaining row.
        Open("A1:A3", "05321234567,Ali,150", "abc,Veli,1", "5331112233,Ayşe,275");
        List<string> said = Click("Özel SMS Gönder", Send("Sayın [Alan2], borcunuz [Alan3] TL"));
        Assert.Equal("ÖZEL SMS GÖNDER", said[0]);
        Assert.EndsWith("=> 2 mesaj gönderildi", said[1]);
        // The provider keeps messages from earlier tests too, so the report is checked with
        // Contains.
        string report = Click("SMS Raporları", Report)[1];
        Assert.Contains(";905321234567;Sayın Ali, borcunuz 150 TL", report);
        Assert.Contains(";905331112233;Sayın Ayşe, borcunuz 275 TL", report);
    }

    [Fact]
    public void TcSmsGonder_SendsToTheValidIdNumbersOnly_DropsRepeatsWhenAsked()
    {
        Settings("test", "gizli", false);
        // 12345678901 fails the ID check, so only one number is sent.
        Open("A1:A2", "10000000146", "12345678901");
        Assert.Equal(new[] { "TC NO SMS GÖNDER", "10000000146 => OK 1" }, Click("TC SMS Gönder", Send("TC Merhaba")));
        Settings("test", "gizli", true);
        Open("A1:A2", "10000000146", "10000000146");
        Assert.Equal(new[] { "TC NO SMS GÖNDER", "Numaralar: 10000000146" }, Click("TC SMS Gönder", Listed));
        // When neither value is a valid ID, the notice gets the TC Kimlik text in place of its
        // default.
        Open("A1:A2", "12345678901", "abc");
        Assert.Equal(new[] { "Bilgi", "Seçtiğiniz Alanda Geçerli bir TC Kimlik No Bulunamadı." }, Click("TC SMS Gönder", f => Field<Label>(f, "label1").Text));
    }

    [Fact]
    public void TcOzelSmsGonder_SendsEachValidIdNumberItsOwnText()
    {
        Settings("test", "gizli", false);
        Open("A1:A3", "10000000146,Ali", "12345678901,Veli", "12345678950,Ayşe");
        List<string> said = Click("TC Özel SMS Gönder", Send("Sayın [Alan2] TC"));
        Assert.Equal("TC NO ÖZEL SMS GÖNDER", said[0]);
        Assert.EndsWith("=> 2 mesaj gönderildi", said[1]);
        string report = Click("SMS Raporları", Report)[1];
        Assert.Contains(";10000000146;Sayın Ali TC", report);
        Assert.Contains(";12345678950;Sayın Ayşe TC", report);
    }

    [Fact]
    public void Raporlar_ListsWhatWasSent()
    {
        Settings("test", "gizli", false);
        Open("A1", "05441234567");
        // A semicolon inside the message checks that the report split keeps it in the message
        // column.
        Click("SMS Gönder", Send("Rapor; deneme"));
        Assert.Matches(@"\d{4}-\d\d-\d\d \d\d:\d\d:\d\d;905441234567;Rapor; deneme", Click("SMS Raporları", Report)[1]);
    }
}

/// <summary>
/// These tests call the static helpers directly, with no sheet or window.
/// </summary>
public class Rules
{
    [Fact]
    public void TcDogrulaV2_ChecksTheLengthAndBothCheckDigits()
    {
        // The valid cases match the usual ID rule. For 12345678950, the tenth digit is
        // ((1+3+5+7+9)×7 − (2+4+6+8)) mod 10 = 5, and the eleventh is the sum of the first ten mod
        // 10 = 0. 12345678951 changes only the eleventh digit, and 12345678940 only the tenth.
        Assert.True(AddinModule.TcDogrulaV2("10000000146"));
        Assert.True(AddinModule.TcDogrulaV2("12345678950"));
        Assert.False(AddinModule.TcDogrulaV2("12345678951"));
        Assert.False(AddinModule.TcDogrulaV2("12345678940"));
        Assert.False(AddinModule.TcDogrulaV2("1234567895"));
        Assert.False(AddinModule.TcDogrulaV2(""));
    }

    [Fact]
    public void EncryptIt_IsUndoneByDecryptIt()
    {
        string stored = AddinModule.EncryptIt("Çağrı Öztürk şifresi");
        Assert.NotEqual("Çağrı Öztürk şifresi", stored);
        Assert.Equal("Çağrı Öztürk şifresi", AddinModule.DecryptIt(stored));
        // An empty string maps to an empty string in both directions.
        Assert.Equal("", AddinModule.EncryptIt(""));
        Assert.Equal("", AddinModule.DecryptIt(""));
    }

    [Fact]
    public void Doldur_PutsTheRowsFieldsInTheText()
    {
        AddinModule.GSM_Numbers_Private row = new AddinModule.GSM_Numbers_Private { Alan1 = "905321234567", Alan2 = "Ali", Alan10 = "", Alan16 = "X" };
        // An empty field gives empty text. A tag with no matching value, [Alan17] here, stays in
        // the text unchanged.
        Assert.Equal("Ali: 150, ,X [Alan17]", ozelsmsgonder.Doldur("[Alan2]: 150, [Alan10],[Alan16] [Alan17]", row));
    }

    [Fact]
    public void AddinRegister_RegistersTheAddinWithTheHost()
    {
        // This goes through the stub's Registered list, so nothing is written outside the process.
        AddinModule.AddinRegister(typeof(AddinModule));
        Assert.Contains("SyvoDor.AddinModule", ADXAddinModule.Registered);
        AddinModule.AddinUnregister(typeof(AddinModule));
        Assert.DoesNotContain("SyvoDor.AddinModule", ADXAddinModule.Registered);
    }
}
