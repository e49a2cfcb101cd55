/*
 * Offers a choice among three AnimationFlag values through button-style radio buttons whose Tag
 * holds each button's flag. Value is the only stored state. A Value set from code re-checks the
 * matching button without raising an event. A user click stores the clicked button's tag in Value
 * and raises ValueChanged. _checkStateChangedInternal and _valueChangedInternal keep these two
 * directions from triggering each other while check states or Value are being written.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
	public partial class ThreeRadioButtonGroup : UserControl, IRadioButtonGroup
	{
		/// <summary>
		/// True only while a click is being turned into a Value assignment; makes OnValueChange
		/// raise ValueChanged and makes UpdateButtons return without touching check states.
		/// </summary>
		bool _valueChangedInternal;
		/// <summary>
		/// True only while UpdateButtons writes Checked, so the CheckedChanged events this causes
		/// are ignored by ChangeValueInternal.
		/// </summary>
		bool _checkStateChangedInternal;

		DynamicEngine.AnimationFlag _value;
		public DynamicEngine.AnimationFlag Value
		{
			get { return _value; }
			set
			{
				// An unchanged value leaves both the event and the buttons untouched.
				if (value != _value)
				{
					_value = value;
					OnValueChange();
				}
			}
		}

		void OnValueChange()
		{
			if (_valueChangedInternal)
				FireValueChanged();

			UpdateButtons();
		}

		private void UpdateButtons()
		{
			if (_valueChangedInternal)//part of UICHange call
				return;

			_checkStateChangedInternal = true;
			// A button is checked only when its tag equals Value; a Value matching none of the
			// three tags leaves all buttons unchecked.
			thirdRadio.Checked = (Value == ThirdRadioButtonTag);
			secondRadio.Checked = (Value == SecondRadioButtonTag);
			firstRadio.Checked = (Value == FirstRadioButtonTag);
			_checkStateChangedInternal = false;
		}

		#region RadioButton Setting
		public Image FirstRadioButtonImage
		{
			get { return firstRadio.Image; }
			set { firstRadio.Image = value; }
		}

		public Image SecondRadioButtonImage
		{
			get { return secondRadio.Image; }
			set { secondRadio.Image = value; }
		}


		public Image ThirdRadioButtonImage
		{
			get { return thirdRadio.Image; }
			set { thirdRadio.Image = value; }
		}

		[Localizable(true)]
		public string FirstRadioButtonText
		{
			get { return toolTip1.GetToolTip(firstRadio); }
			set { toolTip1.SetToolTip(firstRadio, value); }
		}

		[Localizable(true)]
		public string SecondRadioButtonText
		{
			get { return toolTip1.GetToolTip(secondRadio); }
			set { toolTip1.SetToolTip(secondRadio, value); }
		}

		[Localizable(true)]
		public string ThirdRadioButtonText
		{
			get { return toolTip1.GetToolTip(thirdRadio); }
			set { toolTip1.SetToolTip(thirdRadio, value); }
		}

		[DefaultValue(DynamicEngine.AnimationFlag.None)]
		public DynamicEngine.AnimationFlag FirstRadioButtonTag
		{
			// The cast requires Tag to hold an AnimationFlag, which the constructor guarantees by
			// setting every tag to None.
			get { return (DynamicEngine.AnimationFlag)firstRadio.Tag; }
			set { firstRadio.Tag = value; }
		}

		[DefaultValue(DynamicEngine.AnimationFlag.None)]
		public DynamicEngine.AnimationFlag SecondRadioButtonTag
		{
			get { return (DynamicEngine.AnimationFlag)secondRadio.Tag; }
			set { secondRadio.Tag = value; }
		}

		[DefaultValue(DynamicEngine.AnimationFlag.None)]
		public DynamicEngine.AnimationFlag ThirdRadioButtonTag
		{
			get { return (DynamicEngine.AnimationFlag)thirdRadio.Tag; }
			set { thirdRadio.Tag = value; }
		}

		public event EventHandler ValueChanged;

		private void FireValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}
		#endregion

		#region constructor
		public ThreeRadioButtonGroup()
		{
			InitializeComponent();

			firstRadio.Tag = DynamicEngine.AnimationFlag.None;
			secondRadio.Tag = DynamicEngine.AnimationFlag.None;
			thirdRadio.Tag = DynamicEngine.AnimationFlag.None;
			// At this point Value and all three tags are None, so every comparison in
			// UpdateButtons is true.
			UpdateButtons();
		}
		#endregion

		#region events
		private void firstBtn_CheckedValueChanged(object sender, EventArgs e)
		{
			ChangeValueInternal(firstRadio);
		}

		private void secondBtn_CheckedValueChanged(object sender, EventArgs e)
		{
			ChangeValueInternal(secondRadio);
		}

		private void thirdBtn_CheckedValueChanged(object sender, EventArgs e)
		{
			ChangeValueInternal(thirdRadio);
		}

		/// <summary>
		/// Runs for every CheckedChanged, including the one raised when the previously selected
		/// button is unchecked; only the newly checked button changes Value.
		/// </summary>
		void ChangeValueInternal(RadioButton button)
		{
			if (_checkStateChangedInternal)
				return;
			if (!button.Checked)
				return;//if click the checked button again, checkedChanged event will be fired, nothing we should do
			// The flag is set only around this assignment, so ValueChanged is raised for this
			// click and the already correct check states are not rewritten. If the tag equals the
			// current Value, no event fires.
			_valueChangedInternal = true;
			Value = (DynamicEngine.AnimationFlag)button.Tag;
			_valueChangedInternal = false;
		}
		#endregion
		private void ThreeRadioButtonGroup_SizeChanged(object sender, EventArgs e)
		{

		}
	}
}
