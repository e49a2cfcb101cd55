// Stand-in for the control library's tooltip manager: per-control tooltips with a title, shown on hover or on demand.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
namespace Infragistics.Win.UltraWinToolTip
{
    public class UltraToolTipInfo
    {
        public UltraToolTipInfo()
        {
        }
        public UltraToolTipInfo(string toolTipText, ToolTipImage toolTipImage, string toolTipTitle, DefaultableBoolean enabled)
        {
            ToolTipText = toolTipText;
            ToolTipImage = toolTipImage;
            ToolTipTitle = toolTipTitle;
            Enabled = enabled;
        }
        public string ToolTipText { get; set; }
        public string ToolTipTextFormatted { get; set; }
        public string ToolTipTitle { get; set; }
        public ToolTipImage ToolTipImage { get; set; }
        public DefaultableBoolean Enabled { get; set; }
        internal string Text => ToolTipTextFormatted ?? ToolTipText ?? string.Empty;
    }
    public class UltraToolTipManager : Component
    {
        private readonly ToolTip _Tip = new ToolTip();
        private readonly Dictionary<Control, UltraToolTipInfo> _Infos = new Dictionary<Control, UltraToolTipInfo>();
        private Control _Shown;
        public UltraToolTipManager()
        {
        }
        public UltraToolTipManager(IContainer container)
        {
            container?.Add(this);
        }
        public int AutoPopDelay { get => _Tip.AutoPopDelay; set => _Tip.AutoPopDelay = value; }
        public int InitialDelay { get => _Tip.InitialDelay; set => _Tip.InitialDelay = value; }
        public Control ContainingControl { get; set; }
        /// <summary>
        /// Only stored in this stub and never read when a tooltip is drawn, unlike the library,
        /// whose tooltips change look with it.
        /// </summary>
        public ToolTipDisplayStyle DisplayStyle { get; set; }
        public void SetUltraToolTip(Control control, UltraToolTipInfo info)
        {
            _Infos[control] = info;
            _Tip.SetToolTip(control, info.Enabled == DefaultableBoolean.False ? null : info.Text);
        }
        public void ShowToolTip(Control control)
        {
            if (!_Infos.TryGetValue(control, out UltraToolTipInfo info))
                return;
            _Tip.ToolTipTitle = info.ToolTipTitle ?? string.Empty;
            _Shown = control;
            _Tip.Show(info.Text.Length == 0 ? " " : info.Text, control, control.PointToClient(Cursor.Position + new System.Drawing.Size(0, 20)), AutoPopDelay);
        }
        public void HideToolTip()
        {
            if (_Shown != null)
                _Tip.Hide(_Shown);
            _Shown = null;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Tip.Dispose();
            base.Dispose(disposing);
        }
    }
}
