// Stand-in for the control library's basic controls: button, label, panel with client area, group box, flow layout.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Infragistics.Win.Misc
{
    public class UltraButton : Button
    {
        private Appearance _Appearance;
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
        public bool ShowFocusRect { get; set; } = true;
        protected override bool ShowFocusCues => ShowFocusRect && base.ShowFocusCues;
    }
    public class UltraLabel : Label
    {
        private Appearance _Appearance;
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
        public bool WrapText { get => !AutoEllipsis; set => AutoEllipsis = !value; }
    }
    public class UltraPanel : Panel
    {
        private Appearance _Appearance;
        public UltraPanel()
        {
            ClientArea = new Panel { Dock = DockStyle.Fill };
            Controls.Add(ClientArea);
        }
        public Panel ClientArea { get; }
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
    }
    public class UltraGroupBox : GroupBox, ISupportInitialize
    {
        private Appearance _Appearance, _ContentAreaAppearance, _HeaderAppearance;
        public Appearance Appearance { get => _Appearance ?? (Appearance = new Appearance()); set => _Appearance = value.Attach(this); }
        public Appearance ContentAreaAppearance { get => _ContentAreaAppearance ?? (ContentAreaAppearance = new Appearance()); set => _ContentAreaAppearance = value.Attach(this); }
        public Appearance HeaderAppearance
        {
            get
            {
                if (_HeaderAppearance == null)
                {
                    _HeaderAppearance = new Appearance();
                    _HeaderAppearance.Changed += (s, e) => Invalidate();
                }
                return _HeaderAppearance;
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_HeaderAppearance?.Image is Image img)
                e.Graphics.DrawImage(img, new Rectangle(Width - 20, 0, 16, 16));
        }
        void ISupportInitialize.BeginInit()
        {
        }
        void ISupportInitialize.EndInit()
        {
        }
    }
    public class UltraFlowLayoutManager : Component, ISupportInitialize
    {
        private Control _Container;
        public UltraFlowLayoutManager()
        {
        }
        public UltraFlowLayoutManager(IContainer container)
        {
            container?.Add(this);
        }
        public Control ContainerControl
        {
            get => _Container;
            set
            {
                if (_Container != null)
                    _Container.Layout -= Container_Layout;
                _Container = value;
                if (value != null)
                    value.Layout += Container_Layout;
            }
        }
        public Size CalculatePreferredSize(int width) => Arrange(width, false);
        private void Container_Layout(object sender, LayoutEventArgs e) => Arrange(_Container.ClientSize.Width, true);
        // Lays the children out left to right, wrapping at the given width; returns the space they need.
        private Size Arrange(int width, bool apply)
        {
            int x = 0, y = 0, row = 0, w = 0;
            if (_Container == null)
                return Size.Empty;
            foreach (Control c in _Container.Controls)
            {
                Size s = c.Size + c.Margin.Size;
                if (x > 0 && x + s.Width > width)
                {
                    x = 0;
                    y += row;
                    row = 0;
                }
                if (apply)
                    c.Location = new Point(x + c.Margin.Left, y + c.Margin.Top);
                x += s.Width;
                row = Math.Max(row, s.Height);
                w = Math.Max(w, x);
            }
            return new Size(w, y + row);
        }
        void ISupportInitialize.BeginInit()
        {
        }
        void ISupportInitialize.EndInit() => _Container?.PerformLayout();
    }
}
