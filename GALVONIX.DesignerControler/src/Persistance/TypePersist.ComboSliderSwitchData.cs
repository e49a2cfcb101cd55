/*
 * Copies the settings of combo box, slider (track bar), slide switch and button key controls
 * between their database records (IComboBox, ISlider, ISlideSwitch, IButtonKey) and the designer's
 * dynamic items, in both directions. Methods that take the record first write values back to it
 * from the item. Methods that take the item first rebuild the item's Data attribute list: the
 * public ones read Data, overwrite slots by fixed index and assign the list back to Data. For
 * combo boxes and slide switches, VisualType 0 builds the item from the record's own font and
 * color fields; any other value maps a style guide element into a style object. The _Text variants
 * refresh only the text slots after text fields change in the database.
 */
using System;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Controls.Dialogs;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ButtonKey;
using GALVONIX.DesignerModel.GALVONIXControls;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.LogicLayer.Contract;
using GALVONIX.Ressources;
using GALVONIX.ProjectData.LogicLayer;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.ProjectData.LogicLayer.StyleGuide;
using GALVONIX.ProjectData.BusinessObjects.StyleGuide;

namespace GALVONIX.DesignerControler.Persistance
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    using DBTextItem = GALVONIX.TextItem.BusinessObjects.TextItem;

    /// <summary>
    /// Handles the tying together of the internal (visu-)itemlist object with the one in the database
    /// This class is used to allow reuse of the same code for all picture types.
    /// </summary>
    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {
        #region methods
        #region SetComboboxData

        /// <summary>
        /// Writes the item back to the combo box record. The first element of the item's text
        /// graphic is taken as a TextItem and handed to setControlData together with the record's
        /// display object, then the item's size is copied.
        /// </summary>
        public static void setComboBoxData(IComboBox Info, DynamicComboBox ButtonType)
        {
            TextItem TextItem = ((VisuSymbol)((PictureItem)ButtonType.Text).Graphic)[0] as TextItem;
            setControlData((ControlsDisplayObject)Info.Object, TextItem);
            Info.Size = ((PictureItem)ButtonType).Size;
        }

        /// <summary>
        /// Rebuilds the combo box item from its record. VisualType 0 selects the path that keeps
        /// the text's own colors and stores a default ComboboxStyle; any other value takes the
        /// style guide path.
        /// </summary>
        public static void setComboBoxData(DynamicComboBox ButtonType, IComboBox Info)
        {
            ((PictureItem)ButtonType).Opacity = Info.Opacity;

            if (Info.Object.VisualType.Value == 0)      //  Value 0 - default Without Style Guide
                setComboBoxData_NoStyle(ButtonType, Info);
            else
                setComboBoxData_Styled(ButtonType, Info);

        }

        private static void setComboBoxData_NoStyle(DynamicComboBox ButtonType, IComboBox Info)
        {
            ((PictureItem)ButtonType).Opacity = Info.Opacity;

            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = ButtonType.Data;

            //Obtain text alignments from DB data.
            StringAlignment tmpStringAlignment1;
            // mapTextAlign splits the stored alignment value into two StringAlignment parts; the
            // second part becomes the alignment of the rebuilt text item below.
            StringAlignment tmpStringAlignment2;
            mapTextAlign(Info.Object.Alignment.Value, out tmpStringAlignment1, out tmpStringAlignment2);

            // CreateControlStaticText builds the label from the record. Its graphic is then
            // swapped for a new VisuSymbolEx that holds a copy of its first text item with the
            // mapped alignment.
            StaticText staticText = CreateControlStaticText(ButtonType, Info.Object);

            TextItem textItem = ((VisuSymbol)((PictureItem)staticText).Graphic)[0] as TextItem;

            // The copy keeps the font, brush, origin and line alignment of the original, takes the
            // second mapped alignment and passes false as the last constructor flag. Its text is
            // read through GDIPTextItem, so the first element must be of that type or the cast
            // throws InvalidCastException.
            TextItem textItem2 = new TextItem(textItem.Font, textItem.Brush, textItem.Origin,
                                              tmpStringAlignment2, textItem.LineAlign, false);
            textItem2.Text = ((GDIPTextItem)textItem).Text;

            VisuSymbolEx visuSymbolEx = new VisuSymbolEx();
            visuSymbolEx.Add(textItem2);

            ((PictureItem)staticText).Graphic = visuSymbolEx;
            // Data slots for a combo box: 0 label, 1 size, 2 Windows-standard flag, 3 combo box
            // style.
            values[0].Value = staticText;

            // SizeCheck is applied to the record's size before it goes into slot 1.
            values[1].Value = SizeCheck(((IWinControl)Info).Size);

            // A missing WinStandard field counts as false.
            values[2].Value = Info.Object.WinStandard != null
                              && Info.Object.WinStandard.Value;

            // Without a style guide, the style slot gets a freshly constructed ComboboxStyle.
            values[3].Value = new ComboboxStyle();

            ButtonType.Data = values;
        }

        private static void setComboBoxData_Styled(DynamicComboBox ButtonType, IComboBox Info)
        {
            ((PictureItem)ButtonType).Opacity = Info.Opacity;

            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = ButtonType.Data;

            //Obtain text alignments from DB data.
            StringAlignment tmpStringAlignment1;
            StringAlignment tmpStringAlignment2;
            mapTextAlign(Info.Object.Alignment.Value, out tmpStringAlignment1, out tmpStringAlignment2);

            StaticText staticText = CreateControlStaticText(ButtonType, Info.Object);

            TextItem textItem = ((VisuSymbol)((PictureItem)staticText).Graphic)[0] as TextItem;

            // Unlike the unstyled path, the text's background is made transparent before the copy
            // is made. The brush's extended background color id is also applied to the item.
            BrushAttribute tmpBr = textItem.Brush;
            tmpBr.BackColor = Color.Transparent;
            textItem.UpdateBrush(tmpBr);
            textItem.BackColorEx(tmpBr.ExtendedBackColorID);

            TextItem textItem2 = new TextItem(textItem.Font, textItem.Brush, textItem.Origin,
                                              tmpStringAlignment2, textItem.LineAlign, false);
            textItem2.Text = ((GDIPTextItem)textItem).Text;

            VisuSymbolEx visuSymbolEx = new VisuSymbolEx();
            visuSymbolEx.Add(textItem2);

            ((PictureItem)staticText).Graphic = visuSymbolEx;
            values[0].Value = staticText;

            values[1].Value = SizeCheck(((IWinControl)Info).Size);

            values[2].Value = Info.Object.WinStandard != null
                              && Info.Object.WinStandard.Value;

            IComboBoxStyle tStyle = null;
            // The style comes from the record's style guide reference when it resolves to an
            // IComboBoxStyle; otherwise the record's default style element is used.
            if (Info.Object.StyleGuide != null)
            {
                tStyle = Info.Object.StyleGuide.Value.RealObject as IComboBoxStyle;
            }

            //  If we could not find a style to look at, pull the default style from the picturetype object.
            if (tStyle == null)
            {
                tStyle = Info.Object.DefaultStyleElement as IComboBoxStyle;
            }

            // Only the default property set of the style is mapped. If neither source yields an
            // IComboBoxStyle, tStyle is null here and this call throws NullReferenceException.
            ComboboxStyle tmpCombobox = StyleGuideMapper.MapComboBoxStyle(tStyle, tStyle.GetAllPropertyDefinition().DefaultProps);
            values[3].Value = tmpCombobox;

            ButtonType.Data = values;
        }
        #endregion // SetComboboxData

        #region SetSliderData
        /// <summary>
        /// Writes the slider back to its record: the label text via setControlData, the orientation
        /// as Alignment 0 for horizontal and 1 for vertical, and the item's size.
        /// </summary>
        public static void setTrackBarData(ISlider Info, DynamicSlider SliderType)
        {
            TextItem TextItem = ((VisuSymbol)((PictureItem)SliderType.Text).Graphic)[0] as TextItem;
            setControlData((ControlsDisplayObject)Info.Object, TextItem);
            Info.Object.Alignment.Value = SliderType.Horizontal ? 0 : 1;
            Info.Size = ((PictureItem)SliderType).Size;
        }

        /// <summary>
        /// Rebuilds the slider item from its record. An orientation change is applied first,
        /// because it changes the sizes that the later slots read from the record.
        /// </summary>
        public static void setTrackBarData(DynamicSlider SliderType, ISlider Info)
        {
            ((PictureItem)SliderType).Opacity = Info.Opacity;

            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = SliderType.Data;

            // Alignment 0 means horizontal; any other value means vertical.
            bool H = Info.Object.Alignment.Value == 0 ? true : false;
            if (SliderType.Horizontal != H)
            {
                SliderType.Horizontal = H;

                IItemConnector tmpItemConnector = SliderType.Connector;

                // When the slider is attached through a connector, the connector is disabled while
                // the orientation and sizes change. The finally block re-enables it even if
                // reading the sizes throws.
                if (tmpItemConnector != null)
                {
                    //Connectors are disabled only when changing rotational properties.
                    try
                    {
                        tmpItemConnector.Disable();

                        // Size and button size are read back here. Without a connector, the else
                        // branch below reads them back the same way.
                        Info.Size = SliderType.ItemSize;
                        // The button size is written back with width and height exchanged. For
                        // example, a button 20 wide and 40 high is stored as 40 wide and 20 high.
                        Info.Object.ButtonSize.Value = new Size(SliderType.ButtonSize.Height,
                                                                 SliderType.ButtonSize.Width);
                    }
                    finally
                    {
                        //BECAUSE BAD CONNECTOR STUFF IS NOT YET OPTIMIZED!
                        tmpItemConnector.Enable();
                    }
                }
                else
                {
                    // Same read-back as above, but with no connector to suspend.
                    Info.Size = SliderType.ItemSize;
                    Info.Object.ButtonSize.Value = new Size(SliderType.ButtonSize.Height,
                                                             SliderType.ButtonSize.Width);
                }
            }

            //This is only here to resize the object after changing the ButtonSize
            values[1].Value = SizeCheck(((IWinControl)Info).Size);

            // Slots for a slider: 0 label, 1 size, 3 step, 4 button size, 5 slider style, 6 button
            // text, 7 function icon. Slot 4 receives the button size after any exchange above.
            values[3].Value = Info.Object.Step.Value;
            values[4].Value = Info.Object.ButtonSize.Value;
            values[0].Value = CreateControlStaticText(SliderType, Info.Object);

            // A non-null icon object that is not an IBitmap makes this cast throw.
            values[7].Value = CreateDrawingImage((IBitmap)Info.Object.FncIcon.Value.RealObject);

            #region Style-handling

            // The slider has no VisualType branch and always uses a style. It takes the style
            // guide reference if that is an ISliderStyle, otherwise the default style element; a
            // null result makes the mapping call below throw.
            ISliderStyle tStyle = null;
            if (Info.Object.StyleGuide != null)
            {
                tStyle = Info.Object.StyleGuide.Value.RealObject as ISliderStyle;
            }
            // If we could not find a style to look at, pull the default style from the picturetype object.
            if (tStyle == null)
            {
                tStyle = Info.Object.DefaultStyleElement as ISliderStyle;
            }

            SliderStyle tmpStyle = StyleGuideMapper.MapSliderStyle(tStyle, tStyle.GetAllPropertyDefinition().DefaultProps);
            values[5].Value = tmpStyle;

            /*
              Real Buttontext for Style
             */
            SolidFontAttribute tmpFont =
                new SolidFontAttribute(tmpStyle.DefaultButton.FontElement.Font);

            BrushAttribute tmpBrush =
                new BrushAttribute(tmpStyle.DefaultButton.FontElement.FontColor);

            // The button text takes its font and color from the mapped style's default button and
            // is centered both ways on an empty rectangle. It then gets its text from the record's
            // TextButton, and a clone goes into slot 6.
            RectTextItem tTextItem = new RectTextItem(tmpFont, tmpBrush, new Rectangle(), StringAlignment.Center, StringAlignment.Center, true);

            // If TextButton does not resolve to a DBTextItem, the as cast yields null and reading
            // TextValue throws NullReferenceException.
            DBTextItem tDBObject = Info.Object.TextButton.Value.RealObject as DBTextItem;

            tTextItem.AllText(tDBObject.TextValue);

            values[6].Value = (RectTextItem)tTextItem.Clone();

            #endregion // Style-handling

            SliderType.Data = values;
        }

        //  Partielles UPDATE der Texte (nach Veraendern der Felder in der DB)
        public static void setTrackBarData_Text(DynamicSlider SliderType, ISlider Info)
        {
            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = SliderType.Data;

            // Refreshes only the button text. The item already in slot 6 keeps its font, brush and
            // layout and receives the record's current TextButton text, and a clone of it is
            // stored back. Slot 6 must already hold a RectTextItem, so setTrackBarData has to run
            // before this.
            RectTextItem RectText = (RectTextItem)values[6].Value;

            DBTextItem tDBObject = Info.Object.TextButton.Value.RealObject as DBTextItem;

            RectText.AllText(tDBObject.TextValue);

            values[6].Value = (RectTextItem)RectText.Clone();

            SliderType.Data = values;
        }

        #endregion // SetSliderData

        #region SetSlideSwitchData
        public static void setSlideSwitchData(ISlideSwitch Info, SlideSwitch SwitchType)
        {
            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = SwitchType.Data;

            // The only value written back to the switch record is the item's size.
            Info.Size = ((PictureItem)SwitchType).ItemSize;
        }
        //  Partielles UPDATE der Texte (nach Veraendern der Felder in der DB)
        public static void setSlideSwitchData_Text(SlideSwitch SwitchType, ISlideSwitch Info)
        {
            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = SwitchType.Data;

            // The on-text item in slot 4 is the template for all three texts, so the off and
            // button texts take its font and brush. A clone is stored after each fill: slot 4 on,
            // slot 5 off, slot 6 button.
            RectTextItem RectText = (RectTextItem)values[4].Value;

            DBTextItem tDBObject1 = Info.Object.TextOn.Value.RealObject as DBTextItem;
            RectText.AllText(tDBObject1.TextValue);
            values[4].Value = (RectTextItem)RectText.Clone();

            DBTextItem tDBObject2 = Info.Object.TextOff.Value.RealObject as DBTextItem;
            RectText.AllText(tDBObject2.TextValue);
            values[5].Value = (RectTextItem)RectText.Clone();

            DBTextItem tDBObject3 = Info.Object.TextButton.Value.RealObject as DBTextItem;
            RectText.AllText(tDBObject3.TextValue);
            values[6].Value = (RectTextItem)RectText.Clone();

            SwitchType.Data = values;
        }
        /// <summary>
        /// Rebuilds the slide switch item from its record. The size goes straight to ItemSize
        /// rather than into a Data slot. Slots 1 to 3 take the button width and the on and off
        /// background colors.
        /// </summary>
        public static void setSlideSwitchData(SlideSwitch SwitchType, ISlideSwitch Info)
        {
            ((PictureItem)SwitchType).Opacity = Info.Opacity;

            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = SwitchType.Data;

            ((PictureItem)SwitchType).ItemSize = SizeCheck(Info.Size);
            values[1].Value = Info.Object.ButtonWidth;
            values[2].Value = Info.Object.BackColorOn.ColorValue.Color;
            values[3].Value = Info.Object.BackColorOff.ColorValue.Color;

            SolidFontAttribute TextFont = null;
            BrushAttribute TextBrush = null;
            // Fallback font, Arial 16 regular. The unstyled path uses it when the record has no
            // Font field; the styled path replaces it.
            Font skfont = new Font("Arial", 16, FontStyle.Regular);

            // VisualType 0 takes font and color from the record; any other value maps a button
            // style, which also fills slot 9. Both branches set TextFont and TextBrush, and the
            // text items below depend on them.
            if (Info.Object.VisualType.Value == 0)      //  Value 0 - default Without Style Guide
            {
                setSlideSwitchData_NoStyle(SwitchType, Info, ref values, ref skfont, ref TextFont, ref TextBrush);
            }
            else
            {
                setSlideSwitchData_Styled(SwitchType, Info, ref values, ref skfont, ref TextFont, ref TextBrush);
            }

            // One centered RectText is refilled for each text. Slots 4, 5 and 6 get clones of it
            // holding the on, off and button texts.
            RectTextItem RectText = new RectTextItem(TextFont, TextBrush, new Rectangle(), StringAlignment.Center, StringAlignment.Center, true);

            DBTextItem tDBObject1 = Info.Object.TextOn.Value.RealObject as DBTextItem;
            RectText.AllText(tDBObject1.TextValue);
            values[4].Value = (RectTextItem)RectText.Clone();

            DBTextItem tDBObject2 = Info.Object.TextOff.Value.RealObject as DBTextItem;
            RectText.AllText(tDBObject2.TextValue);
            values[5].Value = (RectTextItem)RectText.Clone();

            DBTextItem tDBObject3 = Info.Object.TextButton.Value.RealObject as DBTextItem;
            RectText.AllText(tDBObject3.TextValue);
            values[6].Value = (RectTextItem)RectText.Clone();

            values[7].Value = CreateDrawingImage((IBitmap)Info.Object.FncIcon.Value.RealObject);

            // Slot 8 holds the VisualType itself, and slot 10 holds the inner-shadow flag, which
            // is false when the field is missing. Slot 9 is written only on the styled path.
            values[8].Value = Info.Object.VisualType.Value;

            values[10].Value = Info.Object.InnerShadow != null
                               && Info.Object.InnerShadow.Value;

            SwitchType.Data = values;
        }

        /// <summary>
        /// Builds TextFont by family name, size and style from the record's font, or from the
        /// passed-in fallback if there is none. TextBrush comes from FontColor, or black when that
        /// field is missing. SwitchType and values are not touched here.
        /// </summary>
        private static void setSlideSwitchData_NoStyle(SlideSwitch SwitchType, ISlideSwitch Info,
                                                               ref System.Collections.Generic.List<AttributeValue> values,
                                                               ref Font skfont,
                                                               ref SolidFontAttribute TextFont, ref BrushAttribute TextBrush)
        {
            if (Info.Object.Font != null)
                skfont = Info.Object.Font.Value;

            TextFont = new SolidFontAttribute(skfont.FontFamily.Name, skfont.Size,
                                              skfont.Style);
            //  Font-Farbe

            if (Info.Object.FontColor != null)
                TextBrush = new BrushAttribute(Info.Object.FontColor.ColorValue.Color);
            else
                TextBrush = new BrushAttribute(Color.Black);
        }

        /// <summary>
        /// Looks up an IButtonStyle: the style guide reference first, then the default style
        /// element. Five button states are mapped from their property sets into a ButtonFullStyle,
        /// which is stored in slot 9.
        /// </summary>
        private static void setSlideSwitchData_Styled(SlideSwitch SwitchType, ISlideSwitch Info,
                                                              ref System.Collections.Generic.List<AttributeValue> values,
                                                              ref Font skfont,
                                                              ref SolidFontAttribute TextFont, ref BrushAttribute TextBrush)
        {
            //  Get Style Buttons from Slider
            IButtonStyle tStyle = null;
            if (Info.Object.StyleGuide != null)
            {
                tStyle = Info.Object.StyleGuide.Value.RealObject as IButtonStyle;
            }

            //  If we could not find a style to look at, pull the default style from the picturetype object.
            if (tStyle == null)
            {
                tStyle = Info.Object.DefaultStyleElement as IButtonStyle;
            }

            ButtonFullStyle tmpStyle = new ButtonFullStyle();

            tmpStyle.DefaultButton =
                StyleGuideMapper.MapButtonStyle(tStyle,
                                                tStyle.GetAllPropertyDefinition().DefaultProps);

            tmpStyle.InactiveButton =
                StyleGuideMapper.MapButtonStyle(tStyle,
                                                tStyle.GetAllPropertyDefinition().InactiveProps);

            tmpStyle.SpecialButton =
                StyleGuideMapper.MapButtonStyle(tStyle,
                                                tStyle.GetAllPropertyDefinition().SpecialProps);

            tmpStyle.PressedButton =
                StyleGuideMapper.MapButtonStyle(tStyle,
                                                tStyle.GetAllPropertyDefinition().PressedProps);

            tmpStyle.InactiveSpecialButton =
                StyleGuideMapper.MapButtonStyle(tStyle,
                                                tStyle.GetAllPropertyDefinition().InactiveSpecialProps);

            values[9].Value = tmpStyle;

            // The switch text uses the default-state button's font and color. skfont is also
            // handed back to the caller through ref.
            skfont = tmpStyle.DefaultButton.FontElement.Font;

            TextFont = new SolidFontAttribute(tmpStyle.DefaultButton.FontElement.Font);

            TextBrush = new BrushAttribute(tmpStyle.DefaultButton.FontElement.FontColor);
        }
        #endregion // SetSlideSwitchData

        #region SetButtonKeyData
        /// <summary>
        /// Writes the button key item back to its record. Slots read here: 0 size, 1 text, 3 bitmap
        /// draw type, 4 image, 6 background color.
        /// </summary>
        public static void setButtonKeyData(IButtonKey DBKey, ButtonKey UIKey)
        {
            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = UIKey.Data;

            DBKey.Size = values[0].CValue<Size>();

            RectTextItem ButtonText = values[1].CValue<RectTextItem>();
            RectTextItem ButtonTextPRSD = values[2].CValue<RectTextItem>();

            DBKey.Object.DisplayType.Value = mapBmpDrawType(values[3].CValue<BitmapDraw>());

            // The image in slot 4 is turned into a bitmap, and the record stores that bitmap's
            // reference object.
            IBitmap tmpBmp = GetBitmapInstance(values[4].CValue<ImageData>());
            DBKey.Object.Bitmap.Value = tmpBmp.GetReferenceObject();

			// The alignment is rebuilt from the text item's two alignments, the reverse of the
			// split that mapTextAlign does when reading.
			DBKey.Object.Alignment.Value = mapTextAlign(ButtonText.TextAlign, ButtonText.LineAlign);

			// The colors and font are written only when the record has those fields. The fore
			// color is taken from the text brush.
			if (DBKey.Object.BackColor != null)
				DBKey.Object.BackColor.Value = (ReferenceObject)GraphicsItem.Colors.CreateReferenceObject(values[6].CValue<Color>());

			if (DBKey.Object.ForeColor != null)
				DBKey.Object.ForeColor.Value = (ReferenceObject)GraphicsItem.Colors.CreateReferenceObject(ButtonText.Brush.Color);

			if (DBKey.Object.Font != null)
				DBKey.Object.Font.Value = ButtonText.Font.SolidFont;
        }

        public static void setButtonKeyData_Text(ButtonKey UIKey, IButtonKey DBKey)
        {
            //This changes the object
            System.Collections.Generic.List<AttributeValue> values = UIKey.Data;
            // Refreshes the key's texts from the record. The item in slot 1 is the template for
            // every text, so all of them take its font and brush. Slots 1 and 2 get Text1 and
            // Text2 of the normal state.
            RectTextItem ButtonText = (RectTextItem)values[1].Value;

            DBTextItem tDBObject1 = DBKey.Object.Text1.Value.RealObject as DBTextItem;
            ButtonText.AllText(tDBObject1.TextValue);
            values[1].Value = (RectTextItem)ButtonText.Clone();

            DBTextItem tDBObject2 = DBKey.Object.Text2.Value.RealObject as DBTextItem;
            ButtonText.AllText(tDBObject2.TextValue);
            values[2].Value = (RectTextItem)ButtonText.Clone();


            // Pressed-state texts go to slots 12 and 13 only when the key has a pressed state;
            // otherwise those slots reuse the values just stored in slots 1 and 2.
            if (DBKey.HasPressed == true)
            {
                DBTextItem tDBObject3 = DBKey.Pressed.Text1.Value.RealObject as DBTextItem;
                ButtonText.AllText(tDBObject3.TextValue);
                values[12].Value = (RectTextItem)ButtonText.Clone();

                DBTextItem tDBObject4 = DBKey.Pressed.Text2.Value.RealObject as DBTextItem;
                ButtonText.AllText(tDBObject4.TextValue);
                values[13].Value = (RectTextItem)ButtonText.Clone();
            }
            else
            {
                values[12].Value = values[1].Value;
                values[13].Value = values[2].Value;
            }

            // Dynamic-state texts go to slots 26 and 27 only when DynState is set and the state's
            // action is not BitmapDynamic.None; otherwise they also fall back to slots 1 and 2.
            if (DBKey.DynState == true &&
                DBKey.State.Action.Value != BitmapDynamic.None)
            {
                DBTextItem tDBObject5 = DBKey.State.Text1.Value.RealObject as DBTextItem;
                ButtonText.AllText(tDBObject5.TextValue);
                values[26].Value = (RectTextItem)ButtonText.Clone();

                DBTextItem tDBObject6 = DBKey.State.Text2.Value.RealObject as DBTextItem;
                ButtonText.AllText(tDBObject6.TextValue);
                values[27].Value = (RectTextItem)ButtonText.Clone();
            }
            else
            {
                values[26].Value = values[1].Value;
                values[27].Value = values[2].Value;
            }

            UIKey.Data = values;
        }
        #endregion // SetButtonKeyData
        #endregion
    }
}
