// Stand-in for the studio's dialog frame: a modal form with a header and a content box with a footer, placed where the dialog's resources put them.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.Misc;
namespace GALVONIX.Controls.Dialogs
{
    public class GALVONIXDialogBox : Panel
    {
    }
    public class GALVONIXDialogBase : Form
    {
        protected UltraLabel lbl_Header = new UltraLabel { Name = "lbl_Header", Font = new Font(SystemFonts.DialogFont.FontFamily, 11f, FontStyle.Bold) };
        protected GALVONIXDialogBox box_Box = new GALVONIXDialogBox { Name = "box_Box", BorderStyle = BorderStyle.FixedSingle };
        protected UltraLabel lbl_Footer = new UltraLabel { Name = "lbl_Footer", Height = 18 };
        protected static GALVONIX.Designer.Common.IComponent Component => GALVONIX.Designer.Common.Library.LibraryManager.Instance.Component;
        public GALVONIXDialogBase()
        {
            FormBorderStyle = FormBorderStyle.Sizable;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 420);
            lbl_Header.SetBounds(8, 6, 544, 28);
            lbl_Header.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            box_Box.SetBounds(8, 38, 544, 376);
            box_Box.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lbl_Footer.Dock = DockStyle.Bottom;
            box_Box.Controls.Add(lbl_Footer);
            Controls.Add(box_Box);
            Controls.Add(lbl_Header);
        }
        public string HeaderText { get => lbl_Header.Text; set => lbl_Header.Text = value; }
        public string FooterText { get => lbl_Footer.Text; set => lbl_Footer.Text = value; }
    }
    public class GALVONIXDialogRegisterBase : GALVONIXDialogBase
    {
        protected GALVONIX.Controls.Dialogs.Wrapper.GALVONIXDialogWrapper _Wrapper;
        protected DialogResult _MyDialogResult = DialogResult.Cancel;
        public GALVONIXDialogRegisterBase()
        {
        }
        public GALVONIXDialogRegisterBase(GALVONIX.Controls.Dialogs.Wrapper.GALVONIXDialogWrapper wrapper)
        {
            _Wrapper = wrapper;
        }
        protected virtual string GetSettingsPath() => null;
        public virtual void DoOpen()
        {
            _MyDialogResult = DialogResult.Cancel;
            string file = GetSettingsPath();
            string[] size = File.Exists(file ?? "") ? File.ReadAllText(file).Split(';') : new string[0];
            if (size.Length == 2 && int.TryParse(size[0], out int width) && int.TryParse(size[1], out int height))
                Size = new Size(width, height);
        }
        public virtual void DoClose()
        {
            string file = GetSettingsPath();
            if (file != null && Directory.Exists(Path.GetDirectoryName(file)))
                File.WriteAllText(file, Width + ";" + Height);
        }
        protected void DoCloseDialog()
        {
            DialogResult = _MyDialogResult;
            Close();
        }
    }
    public class GALVONIXSelectionDialog : GALVONIXDialogRegisterBase
    {
        protected GALVONIX.Controls.Dialogs.Wrapper.GALVONIXSelectionDialogWrapper _SelectionWrapper;
        protected Panel _Buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
        protected Panel _MainPanel = new Panel { Dock = DockStyle.Fill };
        protected SplitContainer _SplitterHorizontal = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, FixedPanel = FixedPanel.Panel1, SplitterDistance = 26 };
        protected SplitContainer _SplitterVertikal = new SplitContainer { Dock = DockStyle.Fill };
        private readonly Button _BtnOk = new Button { Text = "OK", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        private readonly Button _BtnCancel = new Button { Text = "Cancel", Anchor = AnchorStyles.Top | AnchorStyles.Right };
        public GALVONIXSelectionDialog() : this(null)
        {
        }
        public GALVONIXSelectionDialog(GALVONIX.Controls.Dialogs.Wrapper.GALVONIXSelectionDialogWrapper wrapper) : base(wrapper)
        {
            _SelectionWrapper = wrapper;
            _SplitterHorizontal.Panel2.Controls.Add(_SplitterVertikal);
            _MainPanel.Controls.Add(_SplitterHorizontal);
            _BtnOk.SetBounds(_Buttons.Width - 190, 4, 90, 28);
            _BtnCancel.SetBounds(_Buttons.Width - 94, 4, 90, 28);
            _Buttons.Controls.AddRange(new Control[] { _BtnOk, _BtnCancel });
            lbl_Footer.Dock = DockStyle.Bottom;
            box_Box.Controls.Add(_Buttons);
            box_Box.Controls.Add(_MainPanel);
            _MainPanel.BringToFront();
            _BtnOk.Click += (s, e) => DoBtnOk_Click();
            _BtnCancel.Click += (s, e) => DoCloseDialog();
            AcceptButton = _BtnOk;
            CancelButton = _BtnCancel;
        }
        public bool FromLibrary => _SelectionWrapper != null && _SelectionWrapper.FromLibrary;
        public bool OKButtonEnabled { get => _BtnOk.Enabled; set => _BtnOk.Enabled = value; }
        protected virtual void DoBtnOk_Click()
        {
            _MyDialogResult = DialogResult.OK;
            DoCloseDialog();
        }
    }
}
