/*
 * Fills the attribute slots of DynamicDigit and DynamicLabel graphics items from tag display
 * objects, and copies font and colour settings back the other way. Each forward setter reads the
 * item's Data list, writes fixed indices (font, brush, two alignments, display text, multi-line
 * flag, bounding rectangle, display style, unit, text margin) and assigns the list back. Numeric
 * and label setters choose between two paths on whether VisualType is zero: an unstyled path that
 * builds font and brush from the object's own properties through SetSimpleDefinition, and a styled
 * path that takes them from a style guide entry. Numeric paths then configure the number format,
 * with the time modes handled apart from the rest. The reverse setters take the tag display first
 * and the item second, which is how the two setNumericData overloads are told apart.
 */
namespace GALVONIX.DesignerControler.Persistance
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using GALVONIX.Common.BusinessObjects.Reference;
    using GALVONIX.GraphicEngine;
    using static GALVONIX.GraphicEngine.GraphicsItem;
    using GALVONIX.LogicLayer.Contract;
    using GALVONIX.PictureDesign.BusinessObjects;
    using GALVONIX.PictureDesign.BusinessObjects.Attribute;
    using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
    using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
    using GALVONIX.ProjectData.BusinessObjects.StyleGuide;
    using GALVONIX.ProjectData.LogicLayer.StyleGuide;
    using GALVONIX.DesignerModel;
    using GALVONIX.LogicLayer.Contract.Base;
    using GALVONIX.Controls.Dialogs;


    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {
        #region Simple Value Setters
        /// <summary>
        /// Unstyled forward mapping for a boolean display: font and brush come from
        /// SetSimpleDefinition, the defaults are Near in slot 2 and Far in slot 3, and Numeric is
        /// cleared at the end. No number format is configured on this path.
        /// </summary>
        private static void setBoolData_NoStyle(DynamicDigit BoolType, ITagBoolDisplay Info)
        {
            List<AttributeValue> tmp = BoolType.Data;
            SolidFontAttribute font = null;
            BrushAttribute brush = null;
            // Both ref arguments start null, and SetSimpleDefinition assigns each of them on every
            // branch, so slots 0 and 1 never receive null.
            SetSimpleDefinition(Info.Object, ref font, ref brush);
            tmp[0].Value = font;
            tmp[1].Value = brush;
            tmp[2].Value = StringAlignment.Near;
            tmp[3].Value = StringAlignment.Far;

            tmp[4].Value = Info.Object.Display == null ? "0" : Info.Object.Display.DisplayString;
            tmp[5].Value = false;
            // Alignment and the bounding rectangle are written only for multi-line objects.
            // Single-line objects keep the defaults above, and slot 6 keeps whatever it already
            // held.
            if (Info.Object.MultiLine != null && Info.Object.MultiLine.Value)
            {
                // The text-height update runs before GetObjectSize reads the object's size for
                // slot 6. The rectangle is therefore taken after this call rather than before it.
                updateTextHeight(Info.Object, Info, eTypeProps.HEIGHT | eTypeProps.FONT | eTypeProps.ALIGNMENT | eTypeProps.TEXT_MARGIN | eTypeProps.MULTI_LINE);
                // Define Tag Alignment, if set.
                if (Info.Object.Alignment != null)
                {
                    StringAlignment horzAlign, vertAlign;
                    // mapTextAlign yields the horizontal value first and the vertical second. Slot
                    // 2 takes the vertical value and slot 3 the horizontal one.
                    mapTextAlign(Info.Object.Alignment.Value, out horzAlign, out vertAlign);
                    tmp[2].Value = vertAlign;
                    tmp[3].Value = horzAlign;

                }
                // Define Control alignment.
                tmp[5].Value = Info.Object.MultiLine.Value;
                // The rectangle starts at the origin and takes the object's size. For example, a
                // 120 by 30 object gives Rectangle(0, 0, 120, 30).
                tmp[6].Value = new Rectangle(new Point(0, 0), GetObjectSize(Info.Object));
            }


            // The unstyled path stores an empty TagDisplayStyle in slot 8 instead of a mapped
            // style.
            tmp[8].Value = new TagDisplayStyle();
            if (Info.Object.TextMargin != null)
            {
                // Slot 10 always receives a Size; a missing TextMargin becomes 0 by 0.
                tmp[10].Value = Info.Object.TextMargin.Value;
            }
            else
            {
                tmp[10].Value = new Size(0, 0);
            }
            // The edited list is handed back through the Data setter once all slots are filled.
            BoolType.Data = tmp;
            BoolType.Numeric = false;
        }

        /// <summary>
        /// Reverse direction: copies the item's font, text colour and back colour onto the tag's
        /// properties. Font, FontColor, BackColor and Transparent on Info.Object must be non-null,
        /// because each is written through .Value. Transparent becomes true exactly when the brush
        /// back colour equals Color.Transparent, which is the colour SetSimpleDefinition stores for
        /// a transparent object, so that setting survives a round trip.
        /// </summary>
        public static void setBoolData(ITagBoolDisplay Info, DynamicDigit BoolType)
        {
            Info.Object.Font.Value = BoolType.Font.SolidFont;
            Info.Object.FontColor.Value = GraphicEngine.GraphicsItem.Colors.CreateReferenceObject(BoolType.Brush.Color);
            Info.Object.BackColor.Value = GraphicEngine.GraphicsItem.Colors.CreateReferenceObject(BoolType.Brush.BackColor);
            Info.Object.Transparent.Value = Color.Transparent == BoolType.Brush.BackColor;
        }
        /// <summary>
        /// Translates eNumberSystem to the DynamicDigit enumeration member of the same name, so
        /// that eNumberSystem.Octal gives NumberSystems.Octal. Any value without a case falls back
        /// to Metric.
        /// </summary>
        public static DynamicDigit.NumberSystems MapNumberSystem(eNumberSystem NSystem)
        {
            switch (NSystem)
            {
                case eNumberSystem.Binary:
                    return DynamicDigit.NumberSystems.Binary;
                case eNumberSystem.Hex:
                    return DynamicDigit.NumberSystems.Hex;
                case eNumberSystem.Metric:
                    return DynamicDigit.NumberSystems.Metric;
                case eNumberSystem.Octal:
                    return DynamicDigit.NumberSystems.Octal;
                case eNumberSystem.Scientific:
                    return DynamicDigit.NumberSystems.Scientific;
                case eNumberSystem.Time:
                    return DynamicDigit.NumberSystems.Time;
                case eNumberSystem.TimeSubsecond:
                    return DynamicDigit.NumberSystems.TimeSubsecond;
                default:
                    return DynamicDigit.NumberSystems.Metric;
            }
        }
        /// <summary>
        /// Refreshes only the display text (slot 4), the unit (slot 9) and the number format of an
        /// already configured item; font, brush, alignment and size are left as they were. Unlike
        /// the full setters, there is no "0" fallback here, so Display must be non-null.
        /// </summary>
        public static void setNumericData_Text(DynamicDigit NumericType, ITagNumericDisplay Info)
        {
            List<AttributeValue> tmp = NumericType.Data;
            tmp[4].Value = Info.Object.Display.DisplayString;
            //From old value string to define unit into the item class (DynamicDigit:)
            tmp[9].Value = Info.Object.TagUnitValue;
            NumericType.Data = tmp;
            // The time modes build Format from a time format string with "T" appended, and pass
            // zeros and false for the padding and marker options. Only the number system and the
            // culture code reach SetFormat from these branches, and Value is not parsed from the
            // text.
            switch (Info.Format.NumberSystemDisplay)
            {
                case eNumberSystem.TimeSubsecond:
                    NumericType.Format = Info.Format.TimeFormatString + "T";
                    NumericType.SetFormat(false, false, DynamicDigit.NumberSystems.TimeSubsecond, 0, 0, false, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
                case eNumberSystem.Time:
                    NumericType.Format = Info.Format.DateTimeFormatString + "T"; ;
                    NumericType.SetFormat(false, false, DynamicDigit.NumberSystems.Time, 0, 0, false, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
                default:
                    // Every other mode parses the display text as a double, so slot 4 must hold
                    // numeric text; a non-numeric string makes double.Parse throw FormatException.
                    // For example, the text "42" with Hex display gives Value 42 and
                    // NumberSystems.Hex.
                    NumericType.Value = double.Parse(tmp[4].CValue<string>());
                    NumericType.SetFormat(Info.Format.DisplayLeftHandZeros, Info.Format.DisplayNumberSystemMarker, MapNumberSystem(Info.Format.NumberSystemDisplay),
                           Info.Format.LeftHandZeroCount, Info.Format.RightHandZeroCount, Info.Format.DisplaySignBlank, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
            }

            // Marks the item as numeric, the counterpart of the false that the boolean path sets.
            NumericType.Numeric = true;
        }

        /// <summary>
        /// Sets the NumericType object values from the Info values set for the picture element tag analog.
        /// </summary>
        /// <param name="Info">Source tag analog.</param>
        /// <param name="NumericType">Destination numeric type.</param>
        public static void setNumericData(DynamicDigit NumericType, ITagNumericDisplay Info)
        {
            NumericType.Opacity = Info.Opacity;
            // A VisualType of zero selects the unstyled path, built from the object's own font and
            // colours. Any other value uses the style guide.
            if (Info.Object.VisualType.Value == 0)
            {
                setNumericData_NoStyle(NumericType, Info);
            }
            else
            {
                setNumericData_Styled(NumericType, Info);
            }
        }

        /// <summary>
        /// Styled numeric mapping: font, brush and the full style in slot 8 all come from one
        /// mapped TagDisplayStyle. The default alignment is Near for both slots, whereas the
        /// boolean and label paths default slot 3 to Far.
        /// </summary>
        private static void setNumericData_Styled(DynamicDigit NumericType, ITagNumericDisplay Info)
        {
            List<AttributeValue> tmp = NumericType.Data;
            ITagDisplayStyle Style = null;
            if (Info.Object.StyleGuide != null)
            {
                // The style guide reference is used only when its RealObject is an
                // ITagDisplayStyle. Otherwise the as-cast yields null, and the default style
                // element is tried next.
                Style = Info.Object.StyleGuide.Value.RealObject as ITagDisplayStyle;
            }
            if (Style == null)
            {
                Style = Info.Object.DefaultStyleElement as ITagDisplayStyle;
            }
            // Style must be non-null at this point because it is dereferenced here. The mapping
            // combines the style with its default property definitions.
            TagDisplayStyle CurrentStyle = StyleGuideMapper.MapTagDisplayStyle(Style, Style.GetAllPropertyDefinition().DefaultProps);
            tmp[8].Value = CurrentStyle;
            // Font and brush are derived from the mapped style's font element, not from the
            // object's own Font or FontColor.
            tmp[0].Value = new SolidFontAttribute(CurrentStyle.FontElement.Font);
            tmp[1].Value = new BrushAttribute(CurrentStyle.FontElement.FontColor);
            tmp[2].Value = StringAlignment.Near;
            tmp[3].Value = StringAlignment.Near;

            tmp[4].Value = Info.Object.Display == null ? "0" : Info.Object.Display.DisplayString;
            tmp[5].Value = false;
            // No text height update is made before the size is read.
            if (Info.Object.MultiLine != null && Info.Object.MultiLine.Value)
            {
                if (Info.Object.Alignment != null)
                {
                    StringAlignment horzAlign, vertAlign;
                    mapTextAlign(Info.Object.Alignment.Value, out horzAlign, out vertAlign);
                    tmp[2].Value = vertAlign;
                    tmp[3].Value = horzAlign;
                }
                tmp[5].Value = Info.Object.MultiLine.Value;
                tmp[6].Value = new Rectangle(new Point(0, 0), GetObjectSize(Info.Object));
            }
            if (Info.Object.TextMargin != null)
            {
                tmp[10].Value = Info.Object.TextMargin.Value;
            }
            else
            {
                tmp[10].Value = new Size(0, 0);
            }
            // The unit goes into slot 9 here just as on the unstyled numeric path; the label
            // setters never write slot 9.
            tmp[9].Value = Info.Object.TagUnitValue;

            NumericType.Data = tmp;
            // Format handling is identical to setNumericData_Text, including the requirement that
            // slot 4 parse as a double outside the time modes.
            switch (Info.Format.NumberSystemDisplay)
            {
                case eNumberSystem.TimeSubsecond:
                    NumericType.Format = Info.Format.TimeFormatString + "T";
                    NumericType.SetFormat(false, false, DynamicDigit.NumberSystems.TimeSubsecond, 0, 0, false, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
                case eNumberSystem.Time:
                    NumericType.Format = Info.Format.DateTimeFormatString + "T"; ;
                    NumericType.SetFormat(false, false, DynamicDigit.NumberSystems.Time, 0, 0, false, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
                default:
                    NumericType.Value = double.Parse(tmp[4].CValue<string>());
                    NumericType.SetFormat(Info.Format.DisplayLeftHandZeros, Info.Format.DisplayNumberSystemMarker, MapNumberSystem(Info.Format.NumberSystemDisplay),
                           Info.Format.LeftHandZeroCount, Info.Format.RightHandZeroCount, Info.Format.DisplaySignBlank, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
            }
            NumericType.Numeric = true;
        }

        /// <summary>
        /// Unstyled numeric mapping. It matches setBoolData_NoStyle except for Near as the slot 3
        /// default, the unit in slot 9, the number format and Numeric set to true.
        /// </summary>
        private static void setNumericData_NoStyle(DynamicDigit NumericType, ITagNumericDisplay Info)
        {
            List<AttributeValue> tmp = NumericType.Data;
            SolidFontAttribute font = null;
            BrushAttribute brush = null;
            SetSimpleDefinition(Info.Object, ref font, ref brush);
            tmp[0].Value = font;
            tmp[1].Value = brush;
            tmp[2].Value = StringAlignment.Near;
            tmp[3].Value = StringAlignment.Near;

            tmp[4].Value = Info.Object.Display == null ? "0" : Info.Object.Display.DisplayString;
            tmp[5].Value = false;
            if (Info.Object.MultiLine != null && Info.Object.MultiLine.Value)
            {
                // As on the boolean path, the text-height update comes before GetObjectSize is
                // read for slot 6.
                updateTextHeight(Info.Object, Info, eTypeProps.HEIGHT | eTypeProps.FONT | eTypeProps.ALIGNMENT | eTypeProps.TEXT_MARGIN | eTypeProps.MULTI_LINE);
                // Define Tag Alignment, if set.
                if (Info.Object.Alignment != null)
                {
                    StringAlignment horzAlign, vertAlign;
                    mapTextAlign(Info.Object.Alignment.Value, out horzAlign, out vertAlign);
                    tmp[2].Value = vertAlign;
                    tmp[3].Value = horzAlign;

                }
                // Define Control alignment.
                tmp[5].Value = Info.Object.MultiLine.Value;
                tmp[6].Value = new Rectangle(new Point(0, 0), GetObjectSize(Info.Object));
            }

            tmp[8].Value = new TagDisplayStyle();
            if (Info.Object.TextMargin != null)
            {
                tmp[10].Value = Info.Object.TextMargin.Value;
            }
            else
            {
                tmp[10].Value = new Size(0, 0);
            }
            tmp[9].Value = Info.Object.TagUnitValue;

            NumericType.Data = tmp;
            switch (Info.Format.NumberSystemDisplay)
            {
                case eNumberSystem.TimeSubsecond:
                    NumericType.Format = Info.Format.TimeFormatString + "T";
                    NumericType.SetFormat(false, false, DynamicDigit.NumberSystems.TimeSubsecond, 0, 0, false, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
                case eNumberSystem.Time:
                    NumericType.Format = Info.Format.DateTimeFormatString + "T"; ;
                    NumericType.SetFormat(false, false, DynamicDigit.NumberSystems.Time, 0, 0, false, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
                default:
                    NumericType.Value = double.Parse(tmp[4].CValue<string>());
                    NumericType.SetFormat(Info.Format.DisplayLeftHandZeros, Info.Format.DisplayNumberSystemMarker, MapNumberSystem(Info.Format.NumberSystemDisplay),
                           Info.Format.LeftHandZeroCount, Info.Format.RightHandZeroCount, Info.Format.DisplaySignBlank, Info.LanguagePortal.CurrentLanguage.CultureCode);
                    break;
            }
            NumericType.Numeric = true;
        }
        /// <summary>
        /// Builds the font and brush for the unstyled paths and assigns both ref outputs on every
        /// branch. Without a Font, the default is Arial 16 regular; without a FontColor, the text
        /// brush is black. The back colour is Color.Transparent when Transparent is present and
        /// true, the object's BackColor when Transparent is false or missing, and ColorSilver when
        /// BackColor itself is missing, whatever Transparent holds.
        /// </summary>
        private static void SetSimpleDefinition(TagDisplayObjectBase Object, ref SolidFontAttribute font, ref BrushAttribute brush)
        {

            if (Object.Font != null)
            {
                // Only the family name, size and style are taken from the stored font.
                font = new SolidFontAttribute(Object.Font.Value.FontFamily.Name, Object.Font.Value.Size, Object.Font.Value.Style);
            }
            else
            {
                //set default font
                font = new SolidFontAttribute("Arial", 16, FontStyle.Regular);
            }
            if (Object.FontColor != null)
            {
                // The text brush is built from the colour's ID, while the back colour below uses
                // ColorValue.Color.
                brush = new BrushAttribute(Object.FontColor.ColorValue.ID);

            }
            else
            {
                brush = new BrushAttribute(Color.Black);
            }
            if (Object.BackColor != null)
            {
                if (Object.Transparent != null)
                {
                    brush.BackColor = Object.Transparent.Value ? Color.Transparent : Object.BackColor.ColorValue.Color;
                }
                else
                {
                    brush.BackColor = Object.BackColor.ColorValue.Color;
                }
            }
            else
            {
                // ColorSilver comes from the statically imported GraphicsItem members.
                brush.BackColor = ColorSilver;
            }

        }

        /// <summary>
        /// Reverse overload for numeric items, told apart from the forward overload only by
        /// argument order. It has the same non-null requirements and transparency rule as
        /// setBoolData.
        /// </summary>
        public static void setNumericData(ITagNumericDisplay Info, DynamicDigit NumericType)
        {
            Info.Object.Font.Value = NumericType.Font.SolidFont;

            Info.Object.FontColor.Value = GraphicEngine.GraphicsItem.Colors.CreateReferenceObject(NumericType.Brush.Color);

            Info.Object.BackColor.Value = GraphicEngine.GraphicsItem.Colors.CreateReferenceObject(NumericType.Brush.BackColor);
            Info.Object.Transparent.Value = Color.Transparent == NumericType.Brush.BackColor;
        }

        #endregion
        /// <summary>
        /// Forward mapping for labels, dispatched on VisualType just like setNumericData. Labels
        /// get no number format, no unit and no Numeric flag.
        /// </summary>
        public static void setLabelData(DynamicLabel labelType, ITagLabelDisplay Info)
        {
            labelType.Opacity = Info.Opacity;
            if (Info.Object.VisualType.Value == 0)
            {
                setLabelData_NoStyle(labelType, Info);
            }
            else
            {
                setLabelData_Styled(labelType, Info);
            }

        }
        /// <summary>
        /// Styled label mapping. The text in slot 4 comes from GetLabelString instead of the
        /// Display property, and the default alignment is Near in slot 2 and Far in slot 3.
        /// </summary>
        private static void setLabelData_Styled(DynamicLabel labelType, ITagLabelDisplay Info)
        {
            List<AttributeValue> tmp = labelType.Data;
            // getting the style
            ITagDisplayStyle Style = null;
            if (Info.Object.StyleGuide != null)
            {
                Style = Info.Object.StyleGuide.Value.RealObject as ITagDisplayStyle;
            }
            if (Style == null)
            {
                Style = Info.Object.DefaultStyleElement as ITagDisplayStyle;
            }
            // As in setNumericData_Styled, Style must be non-null here. Slot 8 holds the mapped
            // style, whose font element supplies slots 0 and 1.
            TagDisplayStyle CurrentStyle = StyleGuideMapper.MapTagDisplayStyle(Style, Style.GetAllPropertyDefinition().DefaultProps);
            tmp[8].Value = CurrentStyle;
            tmp[0].Value = new SolidFontAttribute(CurrentStyle.FontElement.Font);
            tmp[1].Value = new BrushAttribute(CurrentStyle.FontElement.FontColor);
            tmp[2].Value = StringAlignment.Near;
            tmp[3].Value = StringAlignment.Far;


            // Slot 5 is reset to false before the multi-line check, so a single-line label always
            // ends with false there and a multi-line one with true.
            tmp[5].Value = false;
            tmp[4].Value = GetLabelString(Info);
            if (Info.Object.MultiLine != null && Info.Object.MultiLine.Value)
            {
                if (Info.Object.Alignment != null)
                {
                    StringAlignment horzAlign;
                    StringAlignment vertAlign;
                    mapTextAlign(Info.Object.Alignment.Value, out horzAlign, out vertAlign);
                    tmp[2].Value = vertAlign;
                    tmp[3].Value = horzAlign;
                }
                tmp[5].Value = Info.Object.MultiLine.Value;
                tmp[6].Value = new Rectangle(new Point(0, 0), GetObjectSize(Info.Object));
            }


            if (Info.Object.TextMargin != null)
            {
                tmp[10].Value = Info.Object.TextMargin.Value;
            }
            else
            {
                tmp[10].Value = new Size(0, 0);
            }

            labelType.Data = tmp;
        }
        /// <summary>
        /// Unstyled label mapping with the same shape as setBoolData_NoStyle. The only differences
        /// are that the text comes from GetLabelString and Numeric is not touched.
        /// </summary>
        private static void setLabelData_NoStyle(DynamicLabel labelType, ITagLabelDisplay Info)
        {
            List<AttributeValue> tmp = labelType.Data;
            SolidFontAttribute font = null;
            BrushAttribute brush = null;
            SetSimpleDefinition(Info.Object, ref font, ref brush);
            tmp[0].Value = font;
            tmp[1].Value = brush;
            tmp[2].Value = StringAlignment.Near;
            tmp[3].Value = StringAlignment.Far;

            tmp[4].Value = GetLabelString(Info);
            tmp[5].Value = false;
            if (Info.Object.MultiLine != null && Info.Object.MultiLine.Value)
            {
                // The text-height update comes before the size read for slot 6, as on the other
                // unstyled paths; the styled label path does not call it.
                updateTextHeight(Info.Object, Info, eTypeProps.HEIGHT | eTypeProps.FONT | eTypeProps.ALIGNMENT | eTypeProps.TEXT_MARGIN | eTypeProps.MULTI_LINE);
                // Define Tag Alignment, if set.
                if (Info.Object.Alignment != null)
                {
                    StringAlignment horzAlign, vertAlign;
                    mapTextAlign(Info.Object.Alignment.Value, out horzAlign, out vertAlign);
                    tmp[2].Value = vertAlign;
                    tmp[3].Value = horzAlign;
                }
                tmp[5].Value = Info.Object.MultiLine.Value;
                tmp[6].Value = new Rectangle(new Point(0, 0), GetObjectSize(Info.Object));
            }

            tmp[8].Value = new TagDisplayStyle();
            if (Info.Object.TextMargin != null)
            {
                tmp[10].Value = Info.Object.TextMargin.Value;
            }
            else
            {
                tmp[10].Value = new Size(0, 0);
            }

            // The list is written back only at the end, after slot 10 has been set.
            labelType.Data = tmp;
        }
    }

}
