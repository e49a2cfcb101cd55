using System;
using System.Threading;
using System.Windows.Forms;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.PictureDesign.BusinessObjects.PictureView;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALVONIX.Designer.Tests
{
    // The designer started once per test process as the example starts it: the form's toolbars and
    // the layer table are process-wide, so every job test works in this one host.
    internal static class Designer
    {
        public static HostComponent Host;
        public static DesignerPage Page;
        public static Form Frame;
        public static Exception Failure;

        public static void Start()
        {
            if (Page != null)
                return;
            Application.ThreadException += (s, e) => Failure = Failure ?? e.Exception;
            Host = new HostComponent(new ProjectDataAccess(), new ProjectDataAccess());
            Page = new DesignerPage(Host);
            Frame = (Form)Host.Frame;
            Page.Open();
            Frame.Show();
            Page.CreateNewForm(ePictures.StandardPicture);
            Application.DoEvents();
        }

        // Opens a new picture form, makes it the current one and returns it.
        public static DesignerForm NewPicture()
        {
            Start();
            Page.CreateNewForm(ePictures.StandardPicture);
            Application.DoEvents();
            return Page.MainForm;
        }

        // Sends a mouse event to the form's canvas, as the user's mouse does.
        public static void Mouse(DesignerForm form, string ev, MouseButtons b, int x, int y)
        {
            typeof(Control).GetMethod("OnMouse" + ev, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form.AssemblyPanel.PictureBox, new object[] { new MouseEventArgs(b, 1, x, y, 0) });
            Application.DoEvents();
        }

        // Clicks a host tool by key, as a user does once the form's update timer has set the tools' states;
        // fails on any exception the click raised.
        public static void Click(string key)
        {
            Failure = null;
            if (Page.MainForm != null && !Page.MainForm.IsDisposed)
                typeof(DesignerForm).GetMethod("_UpdateTimer_Tick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Page.MainForm, new object[] { null, EventArgs.Empty });
            ((GALVONIX.FramePluginLibrary.FrameToolbarsManager)GALVONIX.FramePluginLibrary.Frame.ToolbarManager).PerformToolClick(key);
            Application.DoEvents();
            Assert.Null(Failure);
        }
    }
}
