using System.Drawing;
using System.Windows.Forms;

using GALVONIX.DesignerView.Plugin.ToolDrawing;

using SDrawing2D = System.Drawing.Drawing2D;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    /// <summary>
    /// This class manages a line pattern control.  When the control is focused, it expands to
    /// display more options and enlarges the button it is attached to.
    /// </summary>
    public partial class LinePatternControl : DropDownBaseControl
    {
        private string _ParentToolTip;
        private ToolButtonGroup _StyleGroup;
        /// <summary>
        /// Static and shared by all instances; each pen is also a button Tag and the brush for its
        /// sample line. The order sets the button order.
        /// </summary>
        private static Pen[] _DashPens;
        private bool _DoKeepLastSel;
        /// <summary>
        /// Static, so every instance shares one remembered pick, and it outlives any single
        /// control. It starts as Solid from the first pen.
        /// </summary>
        private static SDrawing2D.DashStyle _LastSelection;

        public delegate void NewPenStyle();
        public event NewPenStyle PenStyleChanged;

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        public LinePatternControl(string parentToolTip)
        {
            _ParentToolTip = parentToolTip;
            InitializeComponent();
            AddButtons();

            _DoKeepLastSel = true;
        }
        private static Pen DashPen(SDrawing2D.DashStyle Style)
        {
            // Width 3 is the same for all dash samples so that only the pattern differs between
            // buttons.
            Pen pen = new Pen(Color.Black, 3);
            pen.DashStyle = Style;
            return pen;
        }
        static LinePatternControl()
        {
            _DashPens = new Pen[] { 
                DashPen(SDrawing2D.DashStyle.Solid),
                DashPen(SDrawing2D.DashStyle.Dash),
                DashPen(SDrawing2D.DashStyle.DashDot),
                DashPen(SDrawing2D.DashStyle.DashDotDot),
                DashPen(SDrawing2D.DashStyle.Dot)
            };
            _LastSelection = _DashPens[0].DashStyle;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The pen style that is active.
        /// </summary>
        public SDrawing2D.DashStyle PenStyle
        {
            get
            {
                //  the active button not being set means the control is collapsed and no
                //  button has been clicked.  this implies it has stayed at its default which
                //  is always solid.
                if (_StyleGroup.ActiveButton != null)
                    return ((Pen)_StyleGroup.ActiveButton.Tag).DashStyle;
                else
                    return SDrawing2D.DashStyle.Solid;
            }
            set
            {
                //  need to find the button with the matching dash style.  the solid style
                //  will always be the default, so if there's no match found we'll use it.
                foreach (Control btn in displayPanel.ClientArea.Controls)
                {
                    ToolButton toolBtn = btn as ToolButton;
                    if ((toolBtn != null) && (((Pen)toolBtn.Tag).DashStyle == value))
                    {
                        _StyleGroup.ActiveButton = toolBtn;
                        return;
                    }
                }
                // No dash style matched, so the first button (Solid) is chosen. This relies on
                // Controls[0] holding the Solid pen.
                _StyleGroup.ActiveButton = displayPanel.ClientArea.Controls[0] as ToolButton;
            }
        }
        #endregion 

        #region Button Management

        /// <summary>
        /// Add all the buttons to the control; one per each possible pen line style.
        /// </summary>
        protected override void AddButtons()
        {
            displayPanel.ClientArea.SuspendLayout();
            SuspendLayout();

            //  create the first two buttons with the designer else the tool bar will not find
            //  them.  these are a clone of the display button
            for (int ii = 2; ii < _DashPens.Length; ii++)
            {
                ToolButton btn = new ToolButton();
                btn.NewBackColor = Color.Transparent;
                btn.Size = displayButton1.Size;
                displayPanel.ClientArea.Controls.Add(btn);
            }

            //  set the rest of the buttons
            for (int ii = 0; ii < _DashPens.Length; ii++)
            {
                // Button ii shows pen ii. This assumes ClientArea holds exactly one button per
                // pen, in pen order: two from the designer, then the ones added above. A reorder
                // or extra child control shifts every style.
                displayPanel.ClientArea.Controls[ii].Tag = _DashPens[ii];

                //  Still need to create tooltips as the code-added ones don't appear as tool tips.
                System.Windows.Forms.ToolTip myToolTip = new System.Windows.Forms.ToolTip();
                myToolTip.AutoPopDelay = 5000;
                myToolTip.ReshowDelay = 500;
                myToolTip.ShowAlways = true;
                string ToolTipDescription = _ParentToolTip + " "
                    + _DashPens[ii].DashStyle.ToString();
                myToolTip.SetToolTip(displayPanel.ClientArea.Controls[ii], ToolTipDescription);
            }
            // The group is built only after every Tag is set. btn_Paint and the getter cast Tag to
            // Pen, and an untagged button would give a null pen.
            _StyleGroup = new ToolButtonGroup(displayPanel.ClientArea, btn_Paint);
            _StyleGroup.ActiveButtonChanged += new ToolButtonGroup.NewActiveButton(StyleGroup_ActiveButtonChanged);

            //  resize the entire custom control
            this.Size = CalculateControlSize();

            displayPanel.ClientArea.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Update the line pattern with the current selected value.
        /// </summary>
        public void UpdateLinePattern()
        {
            // This writes the remembered user pick, not the style shown now, so a style applied
            // from outside is replaced by the last one the user chose.
            DesignerControler.DesignState.Instance.Default.Drawing.ForceDashStyle = LinePatternControl._LastSelection;
        }

        /// <summary>
        /// Draw the sample line on the custom drop-down button.
        /// </summary>
        private void btn_Paint(ToolButton ctrl, PaintEventArgs e)
        {
            Pen pen = ctrl.Tag as Pen;

            // Leaves a 10-pixel margin at each end of the sample line, which is drawn across the
            // vertical middle of the button.
            e.Graphics.DrawLine(pen, 10, ctrl.Height / 2, ctrl.Width - 10, ctrl.Height / 2);
        }

        /// <summary>
        /// The selected line pattern may have changed.  event handler for when the user
        /// selects a new style.
        /// </summary>
        private void StyleGroup_ActiveButtonChanged(ToolButton Button)
        {
            // While PropertyChanged pushes an outside value in, this flag is false, so only real
            // user picks reach _LastSelection.
            if (_DoKeepLastSel)
                _LastSelection = ((Pen)Button.Tag).DashStyle;

            // Assigning ActiveButton through PenStyle lands here too, so a programmatic set also
            // writes ForceDashStyle and raises PenStyleChanged.
            DesignerControler.DesignState.Instance.Default.Drawing.ForceDashStyle = ((Pen)Button.Tag).DashStyle;

            if (PenStyleChanged != null)
                PenStyleChanged();
        }

        /// <summary>
        /// The line pattern may have changed which is not the result of an internal click event. This should 
        /// be called any time that the current value is changed other than through this control.
        /// </summary>
        public void PropertyChanged()
        {
            //  if we change the pen style property below (which is what happens when this 
            //  property changes) we don't want it to overwrite the last selection since we only care
            //  about user selections for the purpose of _LastSelection.
            _DoKeepLastSel = false;
            // The setter changes ActiveButton, which runs StyleGroup_ActiveButtonChanged while the
            // flag is still false.
            PenStyle = DesignerControler.DesignState.Instance.Default.Drawing.DashStyle;
            _DoKeepLastSel = true;
        }

        #endregion
    }
}
