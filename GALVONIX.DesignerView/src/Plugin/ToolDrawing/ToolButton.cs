/*
 * A small check-style button for the drawing toolbox. Each click flips a checked flag and paints
 * the control in the checked colour or in NewBackColor. Unchecked buttons show a hot-track colour
 * while the mouse is over them. _EnterMouse records whether that hover colour was applied, so
 * leaving the button restores only what entering changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALVONIX.DesignerView.Plugin.ToolDrawing
{
    public class ToolButton : UserControl
    {
        private Color _NewBackColor;
        private Boolean _Checked;
        /// <summary>
        /// Colour shown while checked. It differs from the hover colour, so checked buttons ignore
        /// hover.
        /// </summary>
        Color _ActivatedColor = SystemColors.ControlDark;
        bool _EnterMouse = false;

        public ToolButton()
            : base()
        {
            _NewBackColor = SystemColors.Control;
            InitializeComponent();
        }

        public Color NewBackColor
        {
            get { return _NewBackColor; }
            // Setting this does not repaint. The new colour appears on the next SetCheckColor call
            // or mouse leave.
            set { _NewBackColor = value; }
        }

        public Boolean Checked
        {
            get { return _Checked; }
            set
            {
                _Checked = value;
                SetCheckColor();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // Toggled before base.OnClick raises Click, so Click subscribers such as a button
            // group already see the new state.
            _Checked = !_Checked;
            SetCheckColor();
            base.OnClick(e);
        }

        private void SetCheckColor()
        { BackColor = _Checked ? _ActivatedColor : _NewBackColor; }

        protected override void OnMouseEnter(EventArgs e)
        {
            // A checked button keeps its activated colour while hovered. _EnterMouse stays false,
            // so the matching leave does nothing.
            if (!_Checked)
            {
                BackColor = SystemColors.HotTrack;
                _EnterMouse = true;
            }
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!_Checked && _EnterMouse)
            {
                BackColor = _NewBackColor;
                _EnterMouse = false;
            }
            base.OnMouseLeave(e);
        }

        #region Vom Designer generierter Code

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ToolButton
            // 
            this.Margin = new Padding(1);
            this.Name = "ToolButton";
            this.Size = new System.Drawing.Size( 50, 20 );
            this.ResumeLayout(false);

        }

        #endregion

        #endregion
    }
}
