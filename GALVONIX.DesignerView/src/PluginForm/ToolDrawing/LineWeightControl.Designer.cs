using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerView.Plugin.ToolDrawing;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    /// <summary>
    /// This class manages a line weight control.  When the control is focused, it expands to
    /// display more options and enlarges the button it is attached to.
    /// </summary>
    public partial class LineWeightControl : DropDownBaseControl
    {
        private string _ParentToolTip;
        private ToolButtonGroup _WidthGroup;
        private static Pen[] _WidthPens;
        private bool _DoKeepLastSel;
        private static float _LastSelection;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public delegate void NewPenWidth();
        public event NewPenWidth PenWidthChanged;

        #region Construction
        /// <summary>
        /// Constructor.
        /// </summary>
        public LineWeightControl(string parentToolTip)
        {
            _ParentToolTip = parentToolTip;
            InitializeComponent();
            AddButtons();

            _DoKeepLastSel = true;
        }
        static LineWeightControl()
        {
            _WidthPens = new Pen[] { 
                new Pen(Color.Black, 1),
                new Pen(Color.Black, 3),
                new Pen(Color.Black, 5),
                new Pen(Color.Black, 7),
                new Pen(Color.Black, 9),
                new Pen(Color.Black, 11)
            };
            _LastSelection = _WidthPens[0].Width;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The pen width that is currently active.
        /// </summary>
        public float PenWidth
        {
            get
            {
                //  the active button not being set means the control is collapsed and no
                //  button has been clicked.  in that case zero is returned.
                if(_WidthGroup.ActiveButton != null)
                    return ((Pen)_WidthGroup.ActiveButton.Tag).Width;
                else
                    return 0;
            }
            set
            {
                //  need to find the button with the matching width.  match is based on the
                //  first button that is the same size or larger.  only the first one is
                //  required since they are sequential and in order.  if there's no match 
                //  then assign the last one (width = 11)
                foreach (Control btn in displayPanel.ClientArea.Controls)
                {
                    ToolButton toolBtn = btn as ToolButton;
                    if((toolBtn != null) && (((Pen)toolBtn.Tag).Width >= value))
                    {
                        _WidthGroup.ActiveButton = toolBtn;
                        return;
                    }
                }
                _WidthGroup.ActiveButton = displayPanel.ClientArea.Controls[_WidthPens.Length - 1] as ToolButton;
            }
        }
        #endregion 

        #region Button Management

        /// <summary>
        /// Add all the buttons to the control; one per each possible pen width.
        /// </summary>
        protected override void AddButtons()
        {
            displayPanel.ClientArea.SuspendLayout();
            SuspendLayout();

            //  create the first two buttons with the designer else the tool bar will not find
            //  them.  these are a clone of the display button
            for (int ii = 2; ii < _WidthPens.Length; ii++)
            {
                ToolButton btn = new ToolButton();
                btn.NewBackColor = Color.Transparent;
                btn.Size = displayButton1.Size;
                displayPanel.ClientArea.Controls.Add(btn);
            }

            //  set the rest of the buttons
            for (int ii = 0; ii < _WidthPens.Length; ii++)
            {
                displayPanel.ClientArea.Controls[ii].Tag = _WidthPens[ii];
                
                //  Still need to create tooltips as the code-added ones don't appear as tool tips.
                System.Windows.Forms.ToolTip myToolTip = new System.Windows.Forms.ToolTip();
                myToolTip.AutoPopDelay = 5000;
                myToolTip.ReshowDelay = 500;
                myToolTip.ShowAlways = true;
                string ToolTipDescription = _ParentToolTip + " "
                    + _WidthPens[ii].Width.ToString();
                myToolTip.SetToolTip(displayPanel.ClientArea.Controls[ii], ToolTipDescription);
            }
            _WidthGroup = new ToolButtonGroup(displayPanel.ClientArea, btn_Paint);
            _WidthGroup.ActiveButtonChanged += new ToolButtonGroup.NewActiveButton(WidthGroup_ActiveButtonChanged);

            //  resize the entire custom control
            this.Size = CalculateControlSize();

            displayPanel.ClientArea.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Update the line weight property with the given value.
        /// </summary>
        public void UpdateLineWeight()
        {
            DesignerControler.DesignState.Instance.Default.Drawing.ForcePenWidth = (int)LineWeightControl._LastSelection;
        }

        /// <summary>
        /// Draw the sample line on the custom drop-down button.
        /// </summary>
        private void btn_Paint(ToolButton ctrl, PaintEventArgs e)
        {
            Pen pen = ctrl.Tag as Pen;
            
            e.Graphics.DrawLine(pen, 10, ctrl.Height / 2, ctrl.Width - 10, ctrl.Height / 2);
        }

        /// <summary>
        /// The selected line weight may have changed.  event handler for when the user
        /// selects a new style.
        /// </summary>
        private void WidthGroup_ActiveButtonChanged(ToolButton Button)
        {
            if (_DoKeepLastSel)
                _LastSelection = (int)((Pen)(Button.Tag)).Width;

            DesignerControler.DesignState.Instance.Default.Drawing.ForcePenWidth = (int)((Pen)Button.Tag).Width;

            if (PenWidthChanged != null)
                PenWidthChanged();
        }

        /// <summary>
        /// The pen width may have changed which is not the result of an internal click event. This 
        /// should be called any time that the current value is changed other than through this control.
        /// </summary>
        public void PropertyChanged()
        {
            //  if we change the pen width property below (which is what happens when this 
            //  property changes) we don't want it to overwrite the last selection since we only care
            //  about user selections for the purpose of _LastSelection.
            _DoKeepLastSel = false;
            PenWidth = DesignerControler.DesignState.Instance.Default.Drawing.PenWidth;
            _DoKeepLastSel = true;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LineWeightControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LineWeightControl";
            this.Size = new System.Drawing.Size(130, 150);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
