/*
 * Drop-down picker offering a round and a flat line end cap as buttons, each button holding in its
 * Tag a 5-pixel black pen with that cap. A ToolButtonGroup paints the buttons through btn_Paint
 * and reports the active one. Choosing a button writes its cap to DesignState's ForceEndCap,
 * stores it in a static field shared by all instances, and raises PenStyleChanged. PropertyChanged
 * syncs the selection from DesignState's EndCap without touching that stored cap, and
 * UpdateLineCaps later writes the stored cap back to ForceEndCap.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin.ToolDrawing;
using GALVONIX.DesignerView.PluginForm;
using GALVONIX.DesignerView.PluginForm.ToolDrawing;

#endregion  // Using Directives

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    public partial class EndCapControl : DropDownBaseControl
    {
        private String _ParentToolTip;
        private ToolButtonGroup _StyleGroup;

        /// <summary>
        /// Order matters: entry i becomes the Tag of the i-th button in the panel, so Round is the
        /// first button and the fallback.
        /// </summary>
        private static Pen[] _CapPen = new Pen[]
            {
                CapPen(LineCap.Round),
                CapPen(LineCap.Flat)
            };

        /// <summary>
        /// Static, so the last choice is shared between instances; each constructor resets it to
        /// Round.
        /// </summary>
        private static LineCap _LastSelection = _CapPen[0].EndCap;
        /// <summary>
        /// False only while PropertyChanged runs, so a selection applied from DesignState doesn't
        /// replace the remembered choice.
        /// </summary>
        private bool _DoKeepLastSel;

        #region Create buttons
        private static Pen CapPen(LineCap Style)
        {
            Pen CapPen = new Pen(Color.Black, 5);
            CapPen.EndCap = Style;
            return CapPen;
        }
        #endregion

        public EndCapControl(String parentToolTip):base()
        {
            _ParentToolTip = parentToolTip;
            InitializeComponent();
            // Must follow InitializeComponent and come before PenStyle is read or set, because
            // AddButtons creates _StyleGroup.
            AddButtons();
            _DoKeepLastSel = true;
            _LastSelection = _CapPen[0].EndCap;
        }

        #region Public Definitions
        public LineCap PenStyle
        {
            get
            {
                // Reads the cap from the active button's pen and falls back to Round when no
                // button is active.
                if (_StyleGroup.ActiveButton != null)
                    return ((Pen)_StyleGroup.ActiveButton.Tag).EndCap;
                return LineCap.Round;
            }
            set
            {
                // Caps other than Round and Flat, e.g. Square, are treated as Round; if no button
                // carries the cap, the first panel control becomes active.
                LineCap lcTest = (value == LineCap.Round || value == LineCap.Flat) ? value : LineCap.Round;
                foreach (Control ctrl in displayPanel.ClientArea.Controls)
                {
                    ToolButton button = ctrl as ToolButton;
                    if (button != null && ((Pen)button.Tag).EndCap == lcTest)
                    {
                        _StyleGroup.ActiveButton = button;
                        return;
                    }
                }
                _StyleGroup.ActiveButton = displayPanel.ClientArea.Controls[0] as ToolButton;
            }
        }
        #endregion  // Public Definitions

        #region Protected Services
        protected override void AddButtons()
        {
            this.displayPanel.ClientArea.SuspendLayout();
            this.SuspendLayout();

            // Starts at 2 because the base control already holds two buttons; with two pens this
            // loop adds nothing.
            for(int i = 2; i < _CapPen.Length; i++)
            {
                ToolButton newButton = new ToolButton();
                newButton.NewBackColor = Color.Transparent;
                newButton.Size = displayButton1.Size;

                this.displayPanel.ClientArea.Controls.Add(newButton);  
            }
            
            for(int i = 0; i < _CapPen.Length; i++)
            {
                displayPanel.ClientArea.Controls[i].Tag = _CapPen[i];

                System.Windows.Forms.ToolTip toolTipEndCap = new System.Windows.Forms.ToolTip();
                toolTipEndCap.AutoPopDelay = 5000;
                toolTipEndCap.ReshowDelay = 500;
                toolTipEndCap.ShowAlways = true;

                // Tooltip is the parent's text, a space and the cap name, e.g. the parent text
                // followed by " Flat".
                string installToolTipText = this._ParentToolTip + " " + _CapPen[i].EndCap.ToString();

                toolTipEndCap.SetToolTip(this.displayPanel.ClientArea.Controls[i], installToolTipText);
            }

            _StyleGroup = new ToolButtonGroup(displayPanel.ClientArea, new ToolButtonGroup.Paint(this.btn_Paint));
            _StyleGroup.ActiveButtonChanged += new ToolButtonGroup.NewActiveButton(StyleGroup_ActiveButtonChanged);

            // Size comes from the flow layout's preferred size; when that is at least the screen
            // height, the height drops to three quarters of the screen and a scrollbar width is
            // added.
            this.Size = CalculateControlSize();

            this.displayPanel.ClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion  // Protected Services
        
        #region Public Services
        public void UpdateLineCaps()
        {
            // Writes the remembered cap, which can differ from the active button after
            // PropertyChanged has moved the selection.
            DesignState.Instance.Default.Drawing.ForceEndCap = EndCapControl._LastSelection;
        }
        #endregion  // Public Services

        #region Private Services
        private void btn_Paint(ToolButton ctrl, PaintEventArgs e)
        {
            Pen pen = ctrl.Tag as Pen;

            e.Graphics.DrawLine(pen, 10, ctrl.Height / 2, ctrl.Width - 10, ctrl.Height / 2);
        }

        private void StyleGroup_ActiveButtonChanged(ToolButton Button)
        {
            // Skipped during PropertyChanged; the cap is still forced and the event still raised
            // either way.
            if (_DoKeepLastSel)
                EndCapControl._LastSelection = ((Pen)Button.Tag).EndCap;

            DesignState.Instance.Default.Drawing.ForceEndCap = ((Pen)Button.Tag).EndCap;

            if (PenStyleChanged != null)
                PenStyleChanged();
        }

        public void PropertyChanged()
        {
            // If setting PenStyle makes the group raise ActiveButtonChanged, the handler then
            // leaves _LastSelection unchanged.
            _DoKeepLastSel = false;
            PenStyle = DesignState.Instance.Default.Drawing.EndCap;
            _DoKeepLastSel = true;
        }
        #endregion  // Private Services

        #region Public Events
        public delegate void NewPenStyle();
        public event NewPenStyle PenStyleChanged;
        #endregion  // Public Events
    } // class EndCapControl
} // namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
