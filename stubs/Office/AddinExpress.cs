// Stand-in for Add-in Express, the host framework that loads the add-in into Excel (no registry serves it).
// It holds only the members that the add-in calls, plus PerformClick and RaiseWindowActivate,
// with which the start and the tests do what Office does when a button is pressed or a window activated.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    [Flags]
    public enum ADXRibbons { adxrbExcelWorkbook = 1, adxrbExcelWorksheet = 2, adxrbExcelChart = 4 }

    public enum ADXRibbonXControlSize { adxrcRegular, adxrcBig }

    public enum ADXOfficeHostApp { ohaExcel }

    public interface IRibbonControl { string Id { get; } }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void ADXHostWindow_EventHandler(object sender, object hostObj, object window);

    public class ADXAddinModule : Component
    {
        public static readonly List<string> Registered = new List<string>();
        public static ADXAddinModule CurrentInstance { get; private set; }
        public object HostApplication { get; set; }
        public string AddinName { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public ADXAddinModule() { CurrentInstance = this; }

        public virtual IContainer GetContainer() { return null; }

        public virtual void UninstallControls() { }

        /// <summary>
        /// This stub only records the type's full name in Registered. The real ADXRegister writes
        /// the registry entries through which Office loads the add-in.
        /// </summary>
        public static void ADXRegister(Type t) { Registered.Add(t.FullName); }

        public static void ADXUnregister(Type t) { Registered.Remove(t.FullName); }
    }

    public class ADXRibbonControl : Component
    {
        public ADXRibbonControl(IContainer container) { container.Add(this); }
        public string Id { get; set; }
        public string Caption { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public Color ImageTransparentColor { get; set; }
        public bool Visible { get; set; } = true;
        public List<ADXRibbonControl> Controls { get; } = new List<ADXRibbonControl>();
    }

    public class ADXRibbonTab : ADXRibbonControl { public ADXRibbonTab(IContainer c) : base(c) { } }

    public class ADXRibbonGroup : ADXRibbonControl { public ADXRibbonGroup(IContainer c) : base(c) { } }

    public class ADXRibbonSeparator : ADXRibbonControl { public ADXRibbonSeparator(IContainer c) : base(c) { } }

    public class ADXRibbonButton : ADXRibbonControl, IRibbonControl
    {
        public ADXRibbonButton(IContainer c) : base(c) { }
        public int Image { get; set; }
        public ImageList ImageList { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public event ADXRibbonOnAction_EventHandler OnClick;
        public void PerformClick() { OnClick?.Invoke(this, this, false); }
    }

    public class ADXExcelAppEvents : Component
    {
        public ADXExcelAppEvents(IContainer container) { container.Add(this); }
        public event ADXHostWindow_EventHandler WindowActivate;
        public void RaiseWindowActivate(object hostObj, object window) { WindowActivate?.Invoke(this, hostObj, window); }
    }
}
