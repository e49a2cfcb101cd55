/*
 * Drop-down tool control for picking the start cap of drawn lines, either round or flat. Each
 * button carries one of two static pens in its Tag and paints a sample line with it. The button
 * group reports the active choice, which is written to the design state's forced start cap and
 * announced through PenStyleChanged. The last user choice is kept in a static field shared by all
 * instances, and PropertyChanged syncs the buttons from the design state without overwriting that
 * remembered choice.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs;

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
	public class StartCapControl : DropDownBaseControl
    {
        #region Members
        private string _ParentToolTip;
        private Plugin.ToolDrawing.ToolButtonGroup _StyleGroup;
		private static Pen[] _CapPen;
		private bool _DoKeepLastSel;
		/// <summary>
		/// Static, so every instance shares and overwrites the same remembered cap.
		/// </summary>
		private static LineCap _LastSelection;
		private IContainer components;
        #endregion
        #region Construction
        public StartCapControl(string parentToolTip)
        {
            _ParentToolTip = parentToolTip;

            InitializeComponent();

			AddButtons();

            _DoKeepLastSel = true;
			// Each new instance resets the shared remembered cap to Round.
			_LastSelection = _CapPen[0].StartCap;
        }
        #endregion
        #region Operation
        private static Pen CapPen(LineCap Style)
		{
			// The 5-pixel width makes the cap shape visible on the sample line.
			Pen ret = new Pen(Color.Black, 5);
			ret.StartCap = Style;

			return ret;
		}

        static StartCapControl()
        {
            // Pen order sets button order: index 0 is Round, index 1 is Flat, and index 0 is also
            // the fallback.
            _CapPen = new Pen[] { CapPen(LineCap.Round), CapPen(LineCap.Flat) };
            _LastSelection = _CapPen[0].StartCap;
        }

        public LineCap PenStyle
		{
			get
			{
				// With no active button the getter reports Round.
				if (_StyleGroup.ActiveButton != null)
					return ((Pen)_StyleGroup.ActiveButton.Tag).StartCap;
				else
					return LineCap.Round;
			}
			set
			{
				// Any cap other than Round or Flat maps to Round; if no button's pen matches, the
				// first control becomes active.
				LineCap val = (value == LineCap.Round || value == LineCap.Flat) ? value : LineCap.Round;
				foreach (Control control in displayPanel.ClientArea.Controls)
				{
					Plugin.ToolDrawing.ToolButton btn = control as Plugin.ToolDrawing.ToolButton;
					if (btn != null)
					{
						if (((Pen)btn.Tag).StartCap == val)
						{
							_StyleGroup.ActiveButton = btn;
							return;
						}
					}
				}
				_StyleGroup.ActiveButton = displayPanel.ClientArea.Controls[0] as Plugin.ToolDrawing.ToolButton;
			}
		}

        protected override void AddButtons()
        {
            displayPanel.ClientArea.SuspendLayout();
            SuspendLayout();

			// Creates buttons only for pens past index 1, so the first two pens are assigned to
			// controls that must already be in ClientArea.
			for (int i = 2; i < _CapPen.Length; i++)
			{
                Plugin.ToolDrawing.ToolButton btn = new Plugin.ToolDrawing.ToolButton();
                btn.NewBackColor = Color.Transparent;
                btn.Size = displayButton1.Size;
                displayPanel.ClientArea.Controls.Add(btn);
			}

			for (int i = 0; i < _CapPen.Length; i++)
			{
				displayPanel.ClientArea.Controls[i].Tag = _CapPen[i];
				ToolTip toolTip = new ToolTip();
				toolTip.AutoPopDelay = 5000;
				toolTip.ReshowDelay = 500;
				toolTip.ShowAlways = true;

				// The tooltip is the parent's text, a space, then the cap's enum name, for example
				// Flat.
				string tool = _ParentToolTip + " " + _CapPen[i].StartCap.ToString();

                toolTip.SetToolTip(displayPanel.ClientArea.Controls[i], tool);
			}
			_StyleGroup = new Plugin.ToolDrawing.ToolButtonGroup(displayPanel.ClientArea, btn_Paint);
			_StyleGroup.ActiveButtonChanged += StyleGroup_ActiveButtonChanged;
            Size = CalculateControlSize();
			
            displayPanel.ClientArea.ResumeLayout(false);
            ResumeLayout(false);
        }

		/// <summary>
		/// Forces the start cap of the drawing state to the last selection
		/// </summary>
		public void UpdateLineCaps()
		{
            // Writes the remembered user choice back to the design state, replacing any value
            // applied while syncing through PropertyChanged.
            DesignerControler.DesignState.Instance.Default.Drawing.ForceStartCap = _LastSelection;
		}

		#region Delegate helpers
		private void btn_Paint(Plugin.ToolDrawing.ToolButton ctrl, PaintEventArgs e)
		{
			Pen p = ctrl.Tag as Pen;
			// Draws a horizontal line inset 10 pixels at mid-height; on a 60x20 button it runs
			// from (10,10) to (50,10). Only StartCap is set, so only the left end shows the cap.
			e.Graphics.DrawLine(p, 10, ctrl.Height / 2, ctrl.Width - 10, ctrl.Height / 2);
		}

		private void StyleGroup_ActiveButtonChanged(Plugin.ToolDrawing.ToolButton Button)
		{
			if (_DoKeepLastSel)
			{
				// Skipped while PropertyChanged applies the design state, so a programmatic sync
				// is not remembered as the user's choice.
				_LastSelection = ((Pen)Button.Tag).StartCap;
			}
			DesignerControler.DesignState.Instance.Default.Drawing.ForceStartCap = ((Pen)Button.Tag).StartCap;
			if (PenStyleChanged != null)
			{
				PenStyleChanged();
			}
		}
		#endregion
		#endregion
		#region Interface
		public void PropertyChanged()
		{
			// The flag brackets the PenStyle assignment, so any ActiveButtonChanged it raises
			// updates the design state but not _LastSelection.
			_DoKeepLastSel = false;
			PenStyle = DesignerControler.DesignState.Instance.Default.Drawing.StartCap;
			_DoKeepLastSel = true;
		}

		public delegate void NewPenStyle();
		public event NewPenStyle PenStyleChanged;
		#endregion

        #region Designer-Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		#endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StartCapControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StartCapControl";
            this.Size = new System.Drawing.Size(130, 150);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
