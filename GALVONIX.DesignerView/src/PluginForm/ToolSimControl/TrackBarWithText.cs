/*
 * Pairs a slider with a percent box that shows the slider's position within its range as 0 to 100
 * % and lets the user type a percentage to move the slider. The slider holds the real value, and
 * MinValue, MaxValue and Value pass straight through to it. ValueChanged is raised only from the
 * slider's change handler, so it fires both for slider moves and for percent edits.
 */
using System;
using System.Windows.Forms;


namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    public partial class TrackBarWithText : UserControl
    {
        public int MinValue
        {
            get { return this.numVarSlider.MinValue; }
            set { this.numVarSlider.MinValue = value; }
        }
        
        public int MaxValue
        {
            get { return this.numVarSlider.MaxValue; }
            set { this.numVarSlider.MaxValue = value; }
        }

        public int Value
        {
            get { return this.numVarSlider.Value; }
            set { this.numVarSlider.Value = value; }
        }

        public event EventHandler ValueChanged;
        
        /// <summary>
        /// Set while SetValueToNumericEdit writes the percent box, so that
        /// percentEditBox_ValueChanged does not write a rounded value back. With range 0 to 300 and
        /// Value 1 the box shows 0 %, and converting that back would move the slider to 0.
        /// </summary>
        private bool _internalUpdate = false;
       
        public TrackBarWithText()
        {
            InitializeComponent();            
            SetValueToNumericEdit();
        }

        private void numVarSlider_ValueChanged(object sender, EventArgs e)
        {
            SetValueToNumericEdit();           
            FireValueChanged();                      
        }

        private void FireValueChanged()
        {
            if (this.ValueChanged != null)
            {
                this.ValueChanged(this, new EventArgs());
            }            
        }

        private void SetValueToNumericEdit() 
        {
            _internalUpdate = true;
            double range = (double)this.numVarSlider.MaxValue - this.numVarSlider.MinValue;
            // Example: Min 0, Max 200, Value 50 gives 50 * 100 / 200 = 25 %. Equal Min and Max
            // yield 0 % instead of a division by zero.
            this.percentEditBox.Value = range == 0 ? 0 : (int)Math.Round(((double)this.numVarSlider.Value - this.numVarSlider.MinValue) * 100 / range);
            _internalUpdate = false;
        }

        private void percentEditBox_ValueChanged(object sender, EventArgs e)
        {
            if (!_internalUpdate)
            {
                double range = (double)this.numVarSlider.MaxValue - this.numVarSlider.MinValue;
                // Inverse mapping: 25 % on range 0 to 200 gives 0 + round(50) = 50. Setting the
                // slider's Value triggers numVarSlider_ValueChanged, which refreshes the box and
                // raises ValueChanged.
                this.numVarSlider.Value = this.numVarSlider.MinValue + (int)Math.Round((int)this.percentEditBox.Value * range / 100);
            }
        }
    }
}
