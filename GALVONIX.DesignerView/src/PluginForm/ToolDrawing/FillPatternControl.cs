/*
 * Drop-down picker of fill patterns: one button per entry of a static table of solid, hatch and
 * texture brushes, each button holding its BrushData in the Tag. A ToolButtonGroup draws each
 * button as a rectangle filled with its brush and reports the active one. Choosing a button
 * records its index, writes its BrushInfo to DesignState's ForceBrushData, remembers it in a
 * static field shared by all instances, and raises FillPatternChanged. PropertyChanged selects the
 * button matching DesignState's BrushData without changing the remembered choice, and
 * UpdateFillPattern writes the remembered choice back to ForceBrushData.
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
using GALVONIX.GraphicEngine;

#endregion  // Using Directives

namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    public partial class FillPatternControl : DropDownBaseControl
    {
        private ToolButtonGroup _FillPatternGroup;

        /// <summary>
        /// Decides how BrushData builds its BrushInfo: only Solid sets the solid flag, and only
        /// Hatch reads a hatch style from the brush.
        /// </summary>
        public enum BrushStyle
        {
            Solid,
            Hatch,
            Texture
        }
        // Struct for easier definition
        public struct BrushData
        {
            /// <summary>
            /// Brush used both to paint the button and as SelectedBrush.
            /// </summary>
            public Brush Brush;
            public BrushInfo Info;

            public BrushAttribute.Textures Texture 
            {
                get
                {
                    return this.Info.Texture;
                }
            }

            /// <summary>
            /// The hatch style stays Cross for solid and texture entries; a Hatch entry must pass a
            /// HatchBrush, otherwise the cast throws InvalidCastException.
            /// </summary>
            public BrushData(Brush Brush, BrushStyle Style,BrushAttribute.Textures Texture)
            {
                HatchStyle hatchStyle = HatchStyle.Cross;
                
                this.Brush = Brush;
                
                if (Style == BrushStyle.Hatch)  
                    hatchStyle = ((HatchBrush)Brush).HatchStyle;

                Info = new BrushInfo(Style == BrushStyle.Solid, hatchStyle, Texture);
            }
        }

        /// <summary>
        /// 14 entries: solid black, six black-on-white hatches and seven BrushAttribute textures;
        /// entry i tags the i-th panel button, and that index is what FillValue holds.
        /// </summary>
        private static BrushData[] _DefBrush = new BrushData[]
            {
                new BrushData(new SolidBrush(Color.Black), BrushStyle.Solid, BrushAttribute.Textures.None),
                new BrushData(new HatchBrush(HatchStyle.BackwardDiagonal, Color.Black, Color.White), BrushStyle.Hatch, BrushAttribute.Textures.None),
                new BrushData(new HatchBrush(HatchStyle.Cross, Color.Black, Color.White), BrushStyle.Hatch, BrushAttribute.Textures.None),
                new BrushData(new HatchBrush(HatchStyle.DiagonalCross, Color.Black, Color.White), BrushStyle.Hatch, BrushAttribute.Textures.None),
                new BrushData(new HatchBrush(HatchStyle.ForwardDiagonal, Color.Black, Color.White), BrushStyle.Hatch, BrushAttribute.Textures.None),
                new BrushData(new HatchBrush(HatchStyle.Horizontal, Color.Black, Color.White), BrushStyle.Hatch, BrushAttribute.Textures.None),
                new BrushData(new HatchBrush(HatchStyle.Vertical, Color.Black, Color.White), BrushStyle.Hatch, BrushAttribute.Textures.None),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Redbrick), BrushStyle.Texture, BrushAttribute.Textures.Redbrick),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Gravel), BrushStyle.Texture, BrushAttribute.Textures.Gravel),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Metal), BrushStyle.Texture, BrushAttribute.Textures.Metal),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Granit), BrushStyle.Texture,BrushAttribute.Textures.Granit),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Stone), BrushStyle.Texture, BrushAttribute.Textures.Stone),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Wood), BrushStyle.Texture, BrushAttribute.Textures.Wood),
                new BrushData(BrushAttribute.CoreBrush(BrushAttribute.Textures.Glass), BrushStyle.Texture, BrushAttribute.Textures.Glass)
            };
        
        /// <summary>
        /// Static, so the last user choice is shared across instances; starts as the solid entry.
        /// </summary>
        private static BrushInfo _LastSelection = _DefBrush[0].Info;
        /// <summary>
        /// Index into _DefBrush of the active button, taken from its TabIndex; 0, the solid entry,
        /// until a button has become active.
        /// </summary>
        private int FillValue;
        private bool _DoKeepLastSel;

        #region Public Definitions
        public BrushInfo Brush
        {
            get
            {
                if (_FillPatternGroup.ActiveButton != null)
                    return ((BrushData)_FillPatternGroup.ActiveButton.Tag).Info;
                // Without an active button, rebuilds the info from the FillValue entry.
                return new BrushInfo(this.Solid, this.Hatch, this.Texture);
            }
            set
            {
                foreach (Control ctrl in displayPanel.ClientArea.Controls)
                    if (ctrl is ToolButton)
                    {
                        BrushData data = (BrushData)((ToolButton)ctrl).Tag;
                        // Compares with BrushInfo.IsEqual; when no button matches, the first panel
                        // control becomes active.
                        if (data.Info.IsEqual(value))
                        {
                            _FillPatternGroup.ActiveButton = (ToolButton)ctrl;
                            return;
                        }
                    }
                _FillPatternGroup.ActiveButton = displayPanel.ClientArea.Controls[0] as ToolButton;
            }
        }

        public BrushAttribute.Textures Texture
        {
            get
            {
                return FillPatternControl._DefBrush[FillValue].Texture;
            }
        }

        public HatchStyle Hatch
        {
            get
            {
                return FillPatternControl._DefBrush[FillValue].Info.Style;
            }
        }

        public bool Solid
        {
            get
            {
                return FillPatternControl._DefBrush[FillValue].Info.Solid;
            }
        }

        public Brush SelectedBrush
        {
            get
            {
                return FillPatternControl._DefBrush[FillValue].Brush;
            }
        }

        /// <summary>
        /// Returns the table brush whose info Equals the remembered choice, so it can differ from
        /// the active button after PropertyChanged; falls back to SelectedBrush.
        /// </summary>
        public Brush ForDisplayButton
        {
            get
            {
                foreach(BrushData i in _DefBrush)
                {
                     BrushData data = i;
                     if(data.Info.Equals(FillPatternControl._LastSelection))
                     {
                         return data.Brush;
                     }
                }
                return this.SelectedBrush;                           
            }
        }
        #endregion  // Public Definitions

        #region Public Events
        public delegate void NewFillPattern();
        public event NewFillPattern FillPatternChanged;
        #endregion  // Public Events

        #region Public Constructors
        public FillPatternControl():base()
        {
            InitializeComponent();
            // Must follow InitializeComponent because AddButtons adds to the designer-created
            // panel and creates _FillPatternGroup.
            AddButtons();
            _DoKeepLastSel = true;
        }
        #endregion  // Public Constructors

        #region Protected Services
        
        
        protected override void AddButtons()
        {
            this.displayPanel.ClientArea.SuspendLayout();
            this.SuspendLayout();
            
            // Adds 12 buttons after the two from the base control, giving one button for each of
            // the 14 entries.
            for(int i = 2; i < _DefBrush.Length; i++)
            {
                ToolButton newButton = new ToolButton();
                newButton.NewBackColor = Color.Transparent;
                newButton.Size = displayButton1.Size;
                displayPanel.ClientArea.Controls.Add(newButton);
            }
            
            // Relies on panel order matching table order, so button i shows entry i.
            for(int i = 0; i < _DefBrush.Length; i++)
                displayPanel.ClientArea.Controls[i].Tag = _DefBrush[i];

            _FillPatternGroup = new ToolButtonGroup(displayPanel.ClientArea, new ToolButtonGroup.Paint(this.btn_Paint));
            _FillPatternGroup.ActiveButtonChanged += new ToolButtonGroup.NewActiveButton(_FillPatternGroup_ActiveButtonChanged);

            // Same sizing as the base class: preferred flow size, cut to three quarters of screen
            // height with a scrollbar width added when too tall.
            this.Size = CalculateControlSize();

            this.displayPanel.ClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion  // Protected Services

        #region Public Services
        public void UpdateFillPattern()
        {
            // Writes the remembered choice, which PropertyChanged doesn't update.
            DesignState.Instance.Default.Drawing.ForceBrushData = FillPatternControl._LastSelection;
        }
        #endregion  // Public Services

        #region Private Services
        private void btn_Paint(ToolButton ctrl, PaintEventArgs e)
        {
            BrushData data = (BrushData)ctrl.Tag;
            // The bitmap only supplies the inset size: a 100x30 button gets a 90x20 rectangle at
            // (5,5).
            Image buttonSizeBrush = new Bitmap(ctrl.Width - 10, ctrl.Height - 10);
            Rectangle rect = new Rectangle(new Point(5, 5), buttonSizeBrush.Size);
            
            e.Graphics.FillRectangle(data.Brush, rect);
        }

        private void _FillPatternGroup_ActiveButtonChanged(ToolButton Button)
        {
            if (_DoKeepLastSel)
                FillPatternControl._LastSelection = ((BrushData)Button.Tag).Info;
            // Assumes each button's TabIndex equals its position in the panel and in _DefBrush;
            // Texture, Hatch, Solid and SelectedBrush index the table with it.
            this.FillValue = Button.TabIndex;
            
            DesignState.Instance.Default.Drawing.ForceBrushData = ((BrushData)Button.Tag).Info;

            if (FillPatternChanged != null)
                FillPatternChanged();
        }

        public void PropertyChanged()
        {
            // While false, any ActiveButtonChanged raised by the Brush setter still forces the
            // brush and raises the event but keeps _LastSelection.
            _DoKeepLastSel = false;
            Brush = DesignState.Instance.Default.Drawing.BrushData;
            _DoKeepLastSel = true;
        }
        #endregion  // Private Services

    } // class FillPatternControl
} // namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
