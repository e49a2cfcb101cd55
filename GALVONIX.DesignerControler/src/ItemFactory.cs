/*
 * Builds new designer items with default content. Each public CreateDefault* method takes an
 * IItemFactoryData, asks DynamicTypeManager for a unique name, assigns a fresh Guid and places the
 * item at the shared Origin. For text, digit, bar and control types it also passes a static
 * graphic built by the private helpers. Those helpers read pens, brushes, colors and fonts from
 * DesignState.Instance.Default at call time, so items pick up whatever defaults are current when
 * they are created. The remaining types receive only a name, a Guid and a position.
 */
using System;
using System.Drawing;
using System.Diagnostics;

using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.GraphicEngine;

namespace GALVONIX.DesignerControler
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    using Picture = GALVONIX.DesignerModel.Picture;
    public class ItemFactory
    {
        #region Default sizes
        /// <summary>
        /// Shared start position for every created item; Point is a value type, so each item gets
        /// its own copy. The private helpers take a parameter of the same name, which hides this
        /// field inside them.
        /// </summary>
        private static Point Origin = new Point(0, 0);
        #endregion

        #region item key generator

        /// <summary>
        /// Base strings handed to CreateUniqueName. Check box, combo box, radio button, slider,
        /// digit and text items use Info.Text as the base instead.
        /// </summary>
        private const string cDynSymbol = "DynSymbol";
        private const string cSlideIn = "SlideIn";
        private const string cNumBar = "NumBar";
        private const string cButtonKey = "Button";
        private const string cSlideSwitch = "Switch";
        private const string cDotNetControl = "DotNetControl";
        private const string cDataGrid = "DataGrid";
        private const string cChart = "Chart";
        private const string cReportViewer = "ReportViewer";
        private const string cWebBrowser = "WebBrowser";
        private const string cContainer = "Container";
        private const string cPictureArea = "PictureArea";
        private const string cWizard = "Wizard";
        private const string cHelpControl = "HelpControl";
        private const string cMessageGrid = "MessageGrid";
        private const string cBarcode = "Barcode";
        private const string cQRCode = "QRCode";
        private const string cPieChart = "PieChart";
        private const string cImageView = "ImageView";
        private const string cCustomControl = "CustomControl";
        private const string cTreeControl = "TreeControl";
        #endregion

        #region symbol creation method

        private static StaticSymbol CreateDefaultSymbol(string Name, Point Origin)
        {
            // Static symbol holding one 100 by 10 rectangle placed at Origin. Its border uses the
            // default drawing pen's color, width and dash style, and its fill is the default
            // drawing background color. Only CreateDefaultBar uses it.
            StaticSymbol StaticGraphic = StaticSymbol.CreateNew(Name, Guid.NewGuid(), Origin);
            VisuSymbolEx Graphic = new VisuSymbolEx();
            SolidPenAttribute Border = new SolidPenAttribute(DesignState.Instance.Default.Drawing.PenColor, DesignState.Instance.Default.Drawing.PenWidth, DesignState.Instance.Default.Drawing.DashStyle);
            BrushAttribute Fill = new BrushAttribute(DesignState.Instance.Default.Drawing.BackColor);  

            // The rectangle starts at the same point as the symbol, so with the shared Origin both
            // sit at 0,0.
            Graphic.Add(new RectangleItem(Border, Fill, Origin, new Size(100, 10)));

            StaticGraphic.Graphic = Graphic;

            return StaticGraphic;
        }

        private static StaticText CreateDefaultText(string Name, Point Origin, Font TextFont, string Text, StringAlignment TextAlign)
        {
            // Plain static text positioned at Origin, drawn with the given font and the picture's
            // default fore color, with vertical alignment fixed to Near.
            StaticText StaticGraphic = StaticText.CreateNew(Name, Guid.NewGuid(), Origin);
            VisuSymbolEx Graphic = new VisuSymbolEx();
            SolidFontAttribute Font = new SolidFontAttribute(TextFont);
            BrushAttribute Color = new BrushAttribute(DesignState.Instance.Default.Picture.ForeColor);
            TextItem Item = new TextItem(Font, Color, Origin, TextAlign, StringAlignment.Near, false);
            
            Item.Text = Text;
            Graphic.Add(Item);

            StaticGraphic.Graphic = Graphic;

            return StaticGraphic;
        }

        private static StaticText CreateDefaultCtrlText(string Name, Point Origin, Font TextFont, string Text, StringAlignment TextAlign)
        {
            // Unlike CreateDefaultText, the CtrlTextItem receives no position and gets a
            // background color, here the picture's default back color. Horizontal alignment comes
            // from TextAlign and vertical alignment is Near.
            StaticText StaticGraphic = StaticText.CreateNew(Name, Guid.NewGuid(), Origin);
            VisuSymbolEx Graphic = new VisuSymbolEx();
            SolidFontAttribute Font = new SolidFontAttribute(TextFont);
            BrushAttribute Color = new BrushAttribute(DesignState.Instance.Default.Picture.ForeColor);
            TextItem Item = new CtrlTextItem(Font, Color, TextAlign, StringAlignment.Near, false);

            Item.BackgroundColorEx = DesignState.Instance.Default.Picture.BackColor;
            Item.Text = Text;
            Graphic.Add(Item);

            StaticGraphic.Graphic = Graphic;

            return StaticGraphic;
        }

        private static StaticText CreateDefaultCtrlText(string Name, Point Origin, Font TextFont, string Text, StringAlignment TextAlign
            , StringAlignment LineAlign, DynamicGraphic.DynamicType Sign, bool isButtonkey)
        {
            // Full form used by the control and button overloads. The caller chooses both
            // alignments and the button flag, and the background comes from BackColor(Sign).
            StaticText StaticGraphic = StaticText.CreateNew(Name, Guid.NewGuid(), Origin);
            VisuSymbolEx Graphic = new VisuSymbolEx();
            SolidFontAttribute Font = new SolidFontAttribute(TextFont);
            BrushAttribute Color = new BrushAttribute(DesignState.Instance.Default.Picture.ForeColor);
            TextItem Item = new CtrlTextItem(Font, Color, TextAlign, LineAlign, isButtonkey);

            Item.BackgroundColorEx = BackColor(Sign);
            Item.Text = Text;
            Graphic.Add(Item);

            StaticGraphic.Graphic = Graphic;

            return StaticGraphic;
        }

        private static Color BackColor(DynamicGraphic.DynamicType Sign)
        {
            // Check boxes, radio buttons and combo boxes get the system window color. Every other
            // type, including TRACK_BAR and BUTTON_KEY, gets the picture's default back color.
            switch (Sign)
            {
                case DynamicGraphic.DynamicType.CHECK_BOX:
                case DynamicGraphic.DynamicType.RADIO_BUTTON:
                case DynamicGraphic.DynamicType.COMBO_BOX:
                    return SystemColors.Window;
                default:
                    return DesignState.Instance.Default.Picture.BackColor;
            }
        }

        #endregion

        #region text creation method

        /// <summary>
        /// The short forms fill in defaults: Near alignment and the picture's TextFont, or its
        /// NumericFont for digits.
        /// </summary>
        private static StaticText CreateDefaultText(string Name, Point Origin, Font TextFont, string Text)
        {
            return CreateDefaultText(Name, Origin, TextFont, Text, StringAlignment.Near);
        }

        private static StaticText CreateDefaultCtrlText(string Name, Point Origin, string Text)
        {
            return CreateDefaultCtrlText(Name, Origin, DesignState.Instance.Default.Picture.TextFont, Text, StringAlignment.Near);
        }

        private static StaticText CreateDefaultText(string Name, Point Origin, string Text)
        {
            return CreateDefaultText(Name, Origin, DesignState.Instance.Default.Picture.TextFont, Text);
        }

        /// <summary>
        /// Used for the check box, combo box, radio button and slider, so the Sign decides their
        /// background color.
        /// </summary>
        private static StaticText CreateDefaultCtrlText(string Name, Point Origin, string Text, DynamicGraphic.DynamicType Sign)
        {
            return CreateDefaultCtrlText(Name, Origin, DesignState.Instance.Default.Picture.TextFont, Text
                , StringAlignment.Near, StringAlignment.Near, Sign, false);
        }

        private static StaticText CreateDefaultDigitText(string Name, Point Origin, string DigitText)
        {
            return CreateDefaultText(Name, Origin, DesignState.Instance.Default.Picture.NumericFont, DigitText);
        }

        private static StaticText CreateDefaultButtonKeyText(string Name, Point Origin, string KeyText, Font KeyFont)
        {
            // Centered both ways with the button flag set. BUTTON_KEY falls to the default branch
            // of BackColor, so the background is the picture's back color.
            return CreateDefaultCtrlText(Name, Origin, KeyFont, KeyText, StringAlignment.Center, StringAlignment.Center
                , DynamicGraphic.DynamicType.BUTTON_KEY, true);
        }        

        #endregion

        #region item create

        public static DynamicGraphic CreateDefaultSymbol(IItemFactoryData Info)
        {
            // Takes its graphic from StaticSymbol.Default() rather than from the private rectangle
            // helper, as CreateDefaultSlideIn does too.
            return DynamicSymbol.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cDynSymbol), Guid.NewGuid(), Origin, StaticSymbol.Default());
        }

        public static DynamicGraphic CreateDefaultSlideIn(IItemFactoryData Info)
        {
            return DynamicSlideIn.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cSlideIn), Guid.NewGuid(), Origin, StaticSymbol.Default());
        }

        public static DynamicGraphic CreateDefaultBar(IItemFactoryData Info)
        {
            // The bar's static graphic is the 100 by 10 rectangle, named after Info.Key.
            return DynamicBar.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cNumBar), Guid.NewGuid(), Origin, CreateDefaultSymbol(Info.Key, Origin));           
        }

        public static DynamicGraphic CreateDefaultCheckBox(IItemFactoryData Info)
        {
            // The item name is made unique from Info.Text, and the same Info.Text is shown as the
            // caption; the static text is named Info.Key. The combo box, radio button and slider
            // follow the same pattern, each with its own Sign.
            return GALVONIX.DesignerModel.DynControl.DynamicCheckBox.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultCtrlText(Info.Key, Origin, Info.Text, DynamicGraphic.DynamicType.CHECK_BOX));
        }

        public static DynamicGraphic CreateDefaultComboBox(IItemFactoryData Info)
        {
            return GALVONIX.DesignerModel.DynControl.DynamicComboBox.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultCtrlText(Info.Key, Origin, Info.Text, DynamicGraphic.DynamicType.COMBO_BOX));
        }

        public static DynamicGraphic CreateDefaultRadioButton(IItemFactoryData Info)
        {
            return GALVONIX.DesignerModel.DynControl.DynamicRadioButton.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultCtrlText(Info.Key, Origin, Info.Text, DynamicGraphic.DynamicType.RADIO_BUTTON));
        }

        public static DynamicGraphic CreateDefaultSlider(IItemFactoryData Info)
        {
            return GALVONIX.DesignerModel.DynControl.DynamicSlider.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultCtrlText(Info.Key, Origin, Info.Text, DynamicGraphic.DynamicType.TRACK_BAR));
        }

        public static DynamicGraphic CreateDefaultNumDigit(IItemFactoryData Info)
        {
            // Numeric digit with sample text "1.0" in NumericFont and Numeric set to true.
            // CreateDefaultBooDigit differs only in showing "1" and setting Numeric to false.
            DynamicDigit Item = DynamicDigit.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultDigitText(Info.Key, Origin, "1.0"));

            Item.Numeric = true;

            return Item;
        }

        public static DynamicGraphic CreateDefaultBooDigit(IItemFactoryData Info)
        {
            DynamicDigit Item = DynamicDigit.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultDigitText(Info.Key, Origin, "1"));

            Item.Numeric = false;

            return Item;
        }

        public static DynamicGraphic CreateDefaultDynamicText(IItemFactoryData Info)
        {
            // Starts with empty text and Constant set to false. CreateDefaultConstantText instead
            // shows Info.Text with Constant set to true, and CreateDefaultLabelText builds a
            // DynamicLabel the same way as this method.
            DynamicText Item = DynamicText.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultText(Info.Key, Origin, ""));

            Item.Constant = false;
            
            return Item;
        }

        public static DynamicGraphic CreateDefaultConstantText(IItemFactoryData Info)
        {
            DynamicText Item = DynamicText.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultText(Info.Key, Origin, Info.Text));

            Item.Constant = true;

            return Item;
        }

        public static DynamicGraphic CreateDefaultLabelText(IItemFactoryData Info)
        {
            DynamicLabel Item = DynamicLabel.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(Info.Text), Guid.NewGuid(), Origin, CreateDefaultText(Info.Key, Origin, ""));

            Item.Constant = false;

            return Item;
        }

        private static Font GetKeyFont(Picture Picture)
        {
            // Converts the default button font with GraphicOperation.FontToWorld, whereas the
            // other text helpers use the DesignState fonts unconverted.
            return GraphicOperation.FontToWorld(DesignState.Instance.Default.Picture.ButtonKeyFont);
        }

        public static DynamicGraphic CreateDefaultButtonKey(IItemFactoryData Info)
        {            
            // The visible caption is the constant "Button", the same string used as the base of
            // the unique name.
            return GALVONIX.DesignerModel.ButtonKey.ButtonKey.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cButtonKey), Guid.NewGuid(), Origin
                , CreateDefaultButtonKeyText(Info.Key, Origin, cButtonKey, GetKeyFont(Info.TopPicture)));
        }

        public static DynamicGraphic CreateDefaultSlideSwitch(IItemFactoryData Info)
        {
            // The name comes from the constant, not from Info.Text.
            string ItemName = DynamicTypeManager.Instance.CreateUniqueName(cSlideSwitch);
            // Fixed caption "ON / OFF" through the short control-text overload, so alignment is
            // Near and the background is the picture's back color.
            StaticText Text = CreateDefaultCtrlText(Info.Key, Origin, "ON / OFF");

            return GALVONIX.DesignerModel.GALVONIXControls.SlideSwitch.CreateNew(ItemName, Guid.NewGuid(), Origin, Text);
        }

        public static DynamicGraphic CreateDefaultDataGrid(IItemFactoryData Info)
        {
            // This creator and the ones after it pass no static graphic; only a name, a Guid and
            // Origin are supplied.
            return DynamicDataGrid.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cDataGrid), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultReportViewer(IItemFactoryData Info)
        {
            return DynamicReportViewer.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cReportViewer), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultChart(IItemFactoryData Info)
        {
            return DynamicChart.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cChart), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultBarcode(IItemFactoryData Info)
        {
            return DynamicBarcode.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cBarcode), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultQRCode(IItemFactoryData Info)
        {
            return DynamicQRCode.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cQRCode), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultWebBrowser(IItemFactoryData Info)
        {
            return DynamicWebBrowser.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cWebBrowser), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultContainer(IItemFactoryData Info)
        {
            return DynContainer.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cContainer), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultPictureArea(IItemFactoryData Info)
        {
            return DynPictureArea.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cPictureArea), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultWizard(IItemFactoryData Info)
        {
            return DynWizard.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cWizard), Guid.NewGuid(), Origin);
        }
        
        public static DynamicGraphic CreateDefaultHelpControl(IItemFactoryData Info)
        {
            return DynHelpControl.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cHelpControl), Guid.NewGuid(), Origin);
        }
        
        public static DynamicGraphic CreateDefaultPieChart(IItemFactoryData Info)
        {
            return DynamicPieChart.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cPieChart), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultImageView(IItemFactoryData Info)
        {
            return DynamicImage.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cImageView), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultCustomControl(IItemFactoryData Info)
        {
            return DynCustomControl.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cCustomControl), Guid.NewGuid(), Origin);
        }

        public static DynamicGraphic CreateDefaultTreeControl(IItemFactoryData Info)
        {
            return DynamicTreeControl.CreateNew(DynamicTypeManager.Instance.CreateUniqueName(cTreeControl), Guid.NewGuid(), Origin);
        }
        #endregion

        /// <summary>
        /// Matches the signature of every public CreateDefault* method above, so any of them can be
        /// bound to it.
        /// </summary>
        private delegate DynamicGraphic CreateDefaultItem(IItemFactoryData Info);  

    }
}
