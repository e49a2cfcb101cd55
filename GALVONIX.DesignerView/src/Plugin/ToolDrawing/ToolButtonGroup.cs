/*
 * Makes the ToolButtons inside one container behave like radio buttons. Their Click events are
 * hooked so that the clicked button becomes the single checked, active button, and
 * ActiveButtonChanged is raised when the active button changes. An optional paint callback is
 * forwarded to each button's Paint event. Only buttons present in the container when the group is
 * constructed are wired.
 */
using System;
using System.Windows.Forms;

namespace GALVONIX.DesignerView.Plugin.ToolDrawing
{
    class ToolButtonGroup
    {
        public delegate void NewActiveButton(ToolButton Button);
        public event NewActiveButton ActiveButtonChanged;
        public delegate void Paint(ToolButton Btn, PaintEventArgs pea);

        Control _Group;
        ToolButton _ActiveButton;
        Paint _PaintMethod;

        public ToolButton ActiveButton
        { 
            get { return _ActiveButton; }
            set
            {
                // Assigning the same button does nothing. Assigning a different one unchecks the
                // previous button and then activates the new one.
                if (_ActiveButton != value)
                {
                    if (_ActiveButton != null)
                        _ActiveButton.Checked = false;
                    SetActiveButton(value);
                }
            }
        }

        public ToolButtonGroup(Control Group, Paint PaintMethod)
        {
            _Group = Group;
            _ActiveButton = null;
            _PaintMethod = PaintMethod;

            foreach (Control ctrl in _Group.Controls)
            {
                ToolButton tb = ctrl as ToolButton;
                if (tb != null)
                {
                    tb.Click += new EventHandler(Button_Click);
                    // Paint is subscribed only when a callback was given, so Button_Paint never
                    // calls a null delegate.
                    if (_PaintMethod != null)
                        tb.Paint += new PaintEventHandler(Button_Paint);
                }
            }
        }

        void Button_Paint(object sender, PaintEventArgs e)
        {
            ToolButton button = sender as ToolButton;
            if (button != null)
                _PaintMethod(button, e);
        }

        /// <summary>
        /// Clicking the active button again stays checked. ToolButton.OnClick unchecks it, this
        /// handler sets Checked false again, and SetActiveButton sets it true without raising
        /// ActiveButtonChanged.
        /// </summary>
        void Button_Click(object sender, EventArgs e)
        {
            ToolButton button = sender as ToolButton;
            if (button != null)
            {
                if (_ActiveButton != null)
                    _ActiveButton.Checked = false;
                SetActiveButton(button);
            }
        }

        private void SetActiveButton(ToolButton btn)
        {
            if (_ActiveButton != btn)
            {
                _ActiveButton = btn;
                if (ActiveButtonChanged != null)
                    ActiveButtonChanged(_ActiveButton);
            }
            _ActiveButton.Checked = true;
        }
    }
}
