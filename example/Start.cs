// The start: does Excel's part and no more. Usage: Start <csv file> <range like A2:A9> [button caption]
// It loads the CSV into the stand-in sheet, selects the range, creates the add-in as Excel would,
// activates the window, then clicks the button with that caption; without a caption it prints the ribbon.
using System;
using System.IO;
using System.Linq;
using AddinExpress.MSO;
using SyvoDor;
using Excel = Microsoft.Office.Interop.Excel;

public static class Start
{
    [STAThread]
    public static void Main(string[] args)
    {
        if (AppDomain.CurrentDomain.IsDefaultAppDomain())
        {
            // as under Office, the add-in runs in a domain of its own that reads the add-in's config file
            AppDomainSetup setup = new AppDomainSetup { ConfigurationFile = typeof(AddinModule).Assembly.Location + ".config" };
            AppDomain.CreateDomain("SyvoDor", null, setup).ExecuteAssembly(typeof(Start).Assembly.Location, args);
            return;
        }
        Excel.Application excel = new Excel.Application();
        Fill(excel, File.ReadAllLines(args[0]));
        excel.Select(args[1]);
        AddinModule addin = Open(excel);
        if (args.Length > 2)
        {
            Click(addin, args[2]);
            return;
        }
        foreach (ADXRibbonTab tab in addin.GetContainer().Components.OfType<ADXRibbonTab>())
        {
            Console.WriteLine(tab.Caption);
            foreach (ADXRibbonControl group in tab.Controls)
            {
                Console.WriteLine("  " + group.Caption);
                foreach (ADXRibbonButton button in group.Controls.OfType<ADXRibbonButton>())
                    Console.WriteLine("    " + button.Caption + " [" + button.ImageList.Images.Keys[button.Image] + "]");
            }
        }
    }

    public static void Fill(Excel.Application excel, string[] lines)
    {
        for (int row = 0; row < lines.Length; row++)
        {
            string[] cells = lines[row].Split(',');
            for (int column = 0; column < cells.Length; column++)
                excel.Sheet.Cells[row + 1, column + 1].Value = cells[column];
        }
    }

    public static AddinModule Open(Excel.Application excel)
    {
        AddinModule addin = new AddinModule();
        addin.HostApplication = excel;
        foreach (ADXExcelAppEvents events in addin.GetContainer().Components.OfType<ADXExcelAppEvents>())
            events.RaiseWindowActivate(excel, null);
        return addin;
    }

    public static void Click(AddinModule addin, string caption)
    {
        addin.GetContainer().Components.OfType<ADXRibbonButton>().First(b => b.Caption == caption).PerformClick();
    }
}
