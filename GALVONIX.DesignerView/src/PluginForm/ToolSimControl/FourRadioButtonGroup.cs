/*
 * Lets the user pick one of four AnimationFlag values through button-style radio buttons, each
 * carrying its flag in Tag. Value is the single source of state: setting it from code re-checks
 * the button whose tag matches, while a user click copies the clicked button's tag into Value and
 * raises ValueChanged. Two flags keep these paths from feeding back into each other.
 * _checkStateChangedInternal mutes the CheckedChanged handlers while UpdateButtons sets check
 * states. _valueChangedInternal marks a change that began with a click, so only that path fires
 * ValueChanged and the buttons are not rewritten.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    public partial class FourRadioButtonGroup : UserControl, IRadioButtonGroup
    {
        /// <summary>
        /// True only while ChangeValueInternal assigns Value from a click; it tells OnValueChange
        /// to fire ValueChanged and tells UpdateButtons to leave the check states alone.
        /// </summary>
        bool _valueChangedInternal;
        /// <summary>
        /// True only while UpdateButtons sets Checked, so the CheckedChanged events it triggers
        /// return at once instead of writing Value back.
        /// </summary>
        bool _checkStateChangedInternal;

        DynamicEngine.AnimationFlag _value;
        public DynamicEngine.AnimationFlag Value
        {
            get { return this._value; }
            set
            {
                // Assigning the value already held does nothing: no event and no button refresh.
                if (value != this._value)
                {
                    this._value = value;
                    this.OnValueChange();
                }
            }
        }

        /// <summary>
        /// ValueChanged fires only for changes that came from a click; a Value set from code
        /// refreshes the buttons without raising the event.
        /// </summary>
        void OnValueChange()
        {
            if (this._valueChangedInternal)
                FireValueChanged();

            this.UpdateButtons();
        }

        private void UpdateButtons()
        {
            if (this._valueChangedInternal)//part of UICHange call
                return;

            this._checkStateChangedInternal = true;
            // Each button is checked exactly when its tag equals Value; if Value matches no tag,
            // every button ends up unchecked.
            this.thirdRadio.Checked = (this.Value == this.ThirdRadioButtonTag);
            this.secondRadio.Checked = (this.Value == this.SecondRadioButtonTag);
            this.firstRadio.Checked = (this.Value == this.FirstRadioButtonTag);
            this.fourthRadio.Checked = (this.Value == this.FourthdRadioButtonTag);
            this._checkStateChangedInternal = false;
        }

        #region RadioButton Setting
        public Image FirstRadioButtonImage
        {
            get { return this.firstRadio.Image; }
            set { this.firstRadio.Image = value; }
        }

        public Image SecondRadioButtonImage
        {
            get { return this.secondRadio.Image; }
            set { this.secondRadio.Image = value; }
        }


        public Image ThirdRadioButtonImage
        {
            get { return this.thirdRadio.Image; }
            set { this.thirdRadio.Image = value; }
        }


        public Image FourthRadioButtonImage
        {
            get { return this.fourthRadio.Image; }
            set { this.fourthRadio.Image = value; }
        }

        [Localizable(true)]
        public string FirstRadioButtonText
        {
            get { return toolTip1.GetToolTip(firstRadio); }
            set { this.toolTip1.SetToolTip(firstRadio, value); }
        }

        [Localizable(true)]
        public string SecondRadioButtonText
        {
            get { return toolTip1.GetToolTip(secondRadio); }
            set { this.toolTip1.SetToolTip(secondRadio, value); }
        }

        [Localizable(true)]
        public string ThirdRadioButtonText
        {
            get { return toolTip1.GetToolTip(thirdRadio); }
            set { this.toolTip1.SetToolTip(thirdRadio, value); }
        }

        [Localizable(true)]
        public string FourthRadioButtonText
        {
            get { return toolTip1.GetToolTip(fourthRadio); }
            set { this.toolTip1.SetToolTip(fourthRadio, value); }
        }

        [DefaultValue(DynamicEngine.AnimationFlag.None)]
        public DynamicEngine.AnimationFlag FirstRadioButtonTag
        {
            // Tag must hold an AnimationFlag for this cast to succeed; the constructor gives every
            // button a None tag, so the getter works before any other tag is assigned.
            get { return (DynamicEngine.AnimationFlag)this.firstRadio.Tag; }
            set { this.firstRadio.Tag = value; }
        }

        [DefaultValue(DynamicEngine.AnimationFlag.None)]
        public DynamicEngine.AnimationFlag SecondRadioButtonTag
        {
            get { return (DynamicEngine.AnimationFlag)this.secondRadio.Tag; }
            set { this.secondRadio.Tag = value; }
        }

        [DefaultValue(DynamicEngine.AnimationFlag.None)]
        public DynamicEngine.AnimationFlag ThirdRadioButtonTag
        {
            get { return (DynamicEngine.AnimationFlag)this.thirdRadio.Tag; }
            set { this.thirdRadio.Tag = value; }
        }

        [DefaultValue(DynamicEngine.AnimationFlag.None)]
        public DynamicEngine.AnimationFlag FourthdRadioButtonTag
        {
            get { return (DynamicEngine.AnimationFlag)this.fourthRadio.Tag; }
            set { this.fourthRadio.Tag = value; }
        }

        public event EventHandler ValueChanged;

        private void FireValueChanged()
        {
            if (this.ValueChanged != null)
                ValueChanged(this, new EventArgs());
        }
        #endregion

        #region constructor
        public FourRadioButtonGroup()
        {
            InitializeComponent();

            // Tags start as None so the tag getters' casts succeed and UpdateButtons has something
            // to compare against; tag values assigned by a hosting form through the tag properties
            // arrive after this constructor returns.
            this.firstRadio.Tag = DynamicEngine.AnimationFlag.None;
            this.secondRadio.Tag = DynamicEngine.AnimationFlag.None;
            this.thirdRadio.Tag = DynamicEngine.AnimationFlag.None;
            this.fourthRadio.Tag = DynamicEngine.AnimationFlag.None;
            // Value and every tag are None at this point, so all four comparisons in UpdateButtons
            // are true.
            this.UpdateButtons();
        }
        #endregion

        #region events
        private void firstBtn_CheckedValueChanged(object sender, EventArgs e)
        {
            this.ChangeValueInternal(this.firstRadio);
        }

        private void secondBtn_CheckedValueChanged(object sender, EventArgs e)
        {
            this.ChangeValueInternal(this.secondRadio);
        }

        private void thirdBtn_CheckedValueChanged(object sender, EventArgs e)
        {
            this.ChangeValueInternal(this.thirdRadio);
        }

        private void fourthRadio_CheckedChanged(object sender, EventArgs e)
        {
            this.ChangeValueInternal(this.fourthRadio);
        }

        /// <summary>
        /// Shared by all four CheckedChanged handlers; a click ends in one Value assignment taken
        /// from the newly checked button.
        /// </summary>
        void ChangeValueInternal(RadioButton button)
        {
            if (this._checkStateChangedInternal)
                return;
            // Unchecking the previously selected button also raises CheckedChanged, and that event
            // is ignored here as well.
            if (!button.Checked)
                return;//if click the checked button again, checkedChanged event will be fired, nothing we should do
            // With the flag set, OnValueChange fires ValueChanged and skips UpdateButtons, because
            // the buttons already show the click; if the tag equals the current Value, nothing
            // fires at all.
            this._valueChangedInternal = true;
            this.Value = (DynamicEngine.AnimationFlag)button.Tag;
            this._valueChangedInternal = false;
        }
        #endregion
    }
}
