/*
 * Copies display settings in both directions between designer graphics (labels, bars, check boxes,
 * radio buttons, panels and button-like controls) and their picture-element business objects.
 * Overloads that take the graphic first fill the graphic from the business object. Overloads that
 * take the business object first read font, colours and size back from the graphic. Bars and check
 * boxes branch on VisualType: zero takes the plain path, and any other value also stores a style
 * mapped by StyleGuideMapper. Label text is derived from the assigned tag or struct according to
 * the LabelOutput mode, and control captions are built by CreateControlStaticText. Every Data
 * update reads the array, writes slots, then assigns it back.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Common.BusinessObjects.Unit;

using GALVONIX.Controls;
using GALVONIX.Controls.Dialogs;

using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.DynControl;

using GALVONIX.Data.BusinessObjects;

using GALVONIX.GraphicEngine;
using static GALVONIX.GraphicEngine.GraphicsItem;

using GALVONIX.LogicLayer.Contract;

using GALVONIX.Library.LogicLayer;

using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using PictureElement = GALVONIX.PictureDesign.BusinessObjects.PictureElement;

using GALVONIX.Tag.BusinessObjects;
using GALVONIX.Tag.BusinessObjects.Type;
using GALVONIX.Tag.BusinessObjects.Interface;

using GALVONIX.ProjectData.LogicLayer;
using GALVONIX.ProjectData.LogicLayer.StyleGuide;
using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.ProjectData.BusinessObjects.StyleGuide;

#endregion

namespace GALVONIX.DesignerControler.Persistance
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;

    #region TypePersist class

    public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
    {
        #region Overrides of IBasePersist<DynamicType,DynamicManager> methodes


        #region Special Persistance

        /// <summary>
        /// Reads the label's font, text colour and background colour into the display object.
        /// Transparent becomes true exactly when the brush background equals Color.Transparent. The
        /// label must also be a DynamicText, because the as-cast result is dereferenced.
        /// </summary>
        public static void setLabelData(ITagLabelDisplay Info, DynamicLabel labelType)
        {
            Info.Object.Font.Value = (labelType as DynamicText).Font.SolidFont;
            Info.Object.FontColor.Value = labelType.Brush.Color.CreateReferenceObject();
            Info.Object.BackColor.Value = labelType.Brush.BackColor.CreateReferenceObject();
            Info.Object.Transparent.Value = (Color.Transparent == labelType.Brush.BackColor);
        }

        /// <summary>
        /// Writes the derived label text into slot 4 of the text Data and clears slot 9 to an empty
        /// string. The array is then assigned back so the graphic receives the change.
        /// </summary>
        public static void setLabelData_Text(DynamicLabel labelType, ITagLabelDisplay Info)
        {
            var data = (labelType as DynamicText).Data;
            data[4].Value = GetLabelString(Info);
            data[9].Value = string.Empty;
            (labelType as DynamicText).Data = data;
        }

        /// <summary>
        /// Generates the string to display on the label.
        /// </summary>
        /// <param name="Info"></param>
        /// <returns></returns>
        private static string GetLabelString(ITagLabelDisplay Info)
        {
            // '?' is the result whenever the format is missing, the mode is outside 0 to 4, or a
            // numeric mode lacks a NUM element.
            string text = "?";

            if (Info.Format == null)
            {
                return text;
            }

            // Modes are 0 for display name, 1 for display comment, 2 for minimum, 3 for maximum
            // and 4 for unit text. Modes 2 to 4 need an assigned element whose AssignedType is
            // NUM; for example, mode 3 with a non-NUM element returns '?'.
            switch (Info.Format.LabelOutput.Value)
            {
                case 0:
                    text = GetDisplayName(Info.Format.AssignedElement);
                    break;

                case 1:
                    text = GetDisplayComment(Info.Format.AssignedElement);
                    break;

                case 2:
                    if (Info.Format.AssignedElement == null)
                    {
                        return text;
                    }

                    if (Info.Format.AssignedType != GALVONIX.Tag.BusinessObjects.Type.eTypes.NUM)
                    {
                        return text;
                    }

                    // Mode 2 reads MinExtern and mode 3 reads MaxExtern, so both limits come
                    // from the external scale.
                    text = (Info.Format.AssignedElement as INum).MinExtern.ToString();
                    break;

                case 3:
                    if (Info.Format.AssignedElement == null)
                    {
                        return text;
                    }

                    if (Info.Format.AssignedType != GALVONIX.Tag.BusinessObjects.Type.eTypes.NUM)
                    {
                        return text;
                    }

                    text = (Info.Format.AssignedElement as INum).MaxExtern.ToString();
                    break;

                case 4:
                    if (Info.Format.AssignedElement == null)
                    {
                        return text;
                    }

                    if (Info.Format.AssignedType != GALVONIX.Tag.BusinessObjects.Type.eTypes.NUM)
                    {
                        return text;
                    }

                    // The unit text comes from the tag's unit reference resolved to IBaseUnit, in
                    // the current language.
                    text = ((Info.Format.AssignedElement as INum).TagUnit.RealObject as IBaseUnit).DisplayUnitForCurrentLanguage;
                    break;
            }
            return text;
        }

        /// <summary>
        /// Prefers the text item's value. A null item or an empty value falls back to elementName;
        /// for example, a tag named Pump1 with no display-name text shows Pump1.
        /// </summary>
        private static string GetDisplayValue(GALVONIX.TextItem.BusinessObjects.TextItem textItem, string elementName)
        {
            if (textItem == null || string.IsNullOrEmpty(textItem.TextValue))
                return elementName;
            return textItem.TextValue;
        }

        /// <summary>
        /// Only ITag and IStruct are handled, and ITag is tested first. Any other element,
        /// including null, yields an empty string rather than '?'.
        /// </summary>
        private static string GetDisplayName(object AssignedElement)
        {
            if (AssignedElement is ITag)
            {
                ITag labelTag = AssignedElement as ITag;
                return GetDisplayValue(labelTag.DisplayName.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem, labelTag.Name);
            }
            else if (AssignedElement is IStruct)
            {
                IStruct labelStruct = AssignedElement as IStruct;
                return GetDisplayValue(labelStruct.DisplayName.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem, labelStruct.Name);
            }
            return string.Empty;
        }

        /// <summary>
        /// Works like GetDisplayName but with an empty fallback, so an element without comment text
        /// shows nothing.
        /// </summary>
        private static string GetDisplayComment(object AssignedElement)
        {
            if (AssignedElement is ITag)
            {
                ITag labelTag = AssignedElement as ITag;
                return GetDisplayValue(labelTag.DisplayComment.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem, string.Empty);
            }
            else if (AssignedElement is IStruct)
            {
                IStruct labelStruct = AssignedElement as IStruct;
                return GetDisplayValue(labelStruct.DisplayComment.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem, string.Empty);
            }
            return string.Empty;
        }

        /// <summary>
        /// Places the bar bounds at the origin with the business object's size and copies opacity
        /// before choosing the plain or styled fill of Data.
        /// </summary>
        public static void setBarData(DynamicBar BarType, IBar Info)
        {
            BarType.Rectangle = new Rectangle(new Point(0, 0), Info.Size);

            BarType.Opacity = Info.Opacity;
            if (Info.Object.VisualType.Value == 0)
                setBarData_NoStyle(BarType, Info);
            else
                setBarData_Styled(BarType, Info);
        }

        /// <summary>
        /// Fills the same slots as setBarData_NoStyle and, in addition, slot 7 with the mapped bar
        /// style.
        /// </summary>
        private static void setBarData_Styled(DynamicBar BarType, IBar Info)
        {
            var data = BarType.Data;
            SolidPenAttribute pen = new SolidPenAttribute();
            var ForeColor = Info.Object.ForeColor.Value.RealObject as ExtendedColor;
            BrushAttribute brush = new BrushAttribute(ForeColor.Color);
            // A missing ColorGradient property gives null through the ?. operator, which leaves
            // the default gradient and a foreground-coloured outline. With a gradient, the outline
            // keeps the foreground colour only for the default gradient; otherwise the outline is
            // transparent.
            var inColorGradient = Info.Object.ColorGradient?.Value.RealObject as IColorGradient;
            GradientAttribute gradient = new GradientAttribute();
            if (inColorGradient != null)
            {
                gradient = new GradientAttribute(inColorGradient.ID);
                if (inColorGradient.IsDefault)
                {
                    pen = new SolidPenAttribute(ForeColor.Color, 1, DashStyle.Solid);
                }
                else
                {
                    pen = new SolidPenAttribute(Color.Transparent, 1, DashStyle.Solid);
                }
            }
            else
            {
                pen = new SolidPenAttribute(ForeColor.Color, 1, DashStyle.Solid);
            }

            // The IBarStyle referenced by the style guide wins. When that property is absent or
            // does not resolve to IBarStyle, the object's DefaultStyleElement is used instead.
            IBarStyle defaultStyle = null;
            if (Info.Object.StyleGuide != null)
            {
                defaultStyle = Info.Object.StyleGuide.Value.RealObject as IBarStyle;
            }
            if (defaultStyle == null)
            {
                defaultStyle = Info.Object.DefaultStyleElement as IBarStyle;
            }
            // The chosen style is mapped together with its own default property set.
            var styleGuide = StyleGuideMapper.MapBarDisplayStyle(defaultStyle, defaultStyle.GetAllPropertyDefinition().DefaultProps);

            data[7].Value = styleGuide;

            data[0].Value = pen;
            data[1].Value = brush;
            data[2].Value = new Rectangle(new Point(0, 0), Info.Size);
            data[3].Value = gradient;
            data[4].Value = false;
            data[5].Value = Color.Transparent;
            data[6].Value = Info.Object.FrameType == null ? 0 : Info.Object.FrameType.Value;
            // Frame distance in slot 9 only counts when FrameType is above 0, and it defaults to 5
            // when FrameDistance is missing. For example, FrameType 2 without FrameDistance gives
            // 5, while FrameType 0 gives 0 whatever the distance.
            data[9].Value = Info.Object.FrameType != null && Info.Object.FrameType.Value > 0 ? Info.Object.FrameDistance == null ? 5 : Info.Object.FrameDistance.Value : 0;

            // Missing frame and inner colours become transparent, and a missing frame width
            // becomes 0.
            data[8].Value = Info.Object.FrameColor == null ? Color.Transparent : Info.Object.FrameColor.ColorValue.Color;
            data[10].Value = Info.Object.FrameWidth == null ? 0 : Info.Object.FrameWidth.Value;
            data[11].Value = Info.Object.FrameInnerColor == null ? Color.Transparent : Info.Object.FrameInnerColor.ColorValue.Color;

            BarType.Data = data;
        }
        /// <summary>
        /// Plain variant: it uses the same slot layout as the styled path but leaves slot 7 as it
        /// was.
        /// </summary>
        private static void setBarData_NoStyle(DynamicBar BarType, IBar Info)
        {
            SolidPenAttribute pen = new SolidPenAttribute();
            var ForeColor = Info.Object.ForeColor.Value.RealObject as ExtendedColor;
            BrushAttribute brush = new BrushAttribute(ForeColor.Color);
            var inColorGradient = Info.Object.ColorGradient?.Value.RealObject as IColorGradient;
            GradientAttribute gradient = new GradientAttribute();
            if (inColorGradient != null)
            {
                gradient = new GradientAttribute(inColorGradient.ID);
                if (inColorGradient.IsDefault)
                {
                    pen = new SolidPenAttribute(ForeColor.Color, 1, DashStyle.Solid);
                }
                else
                {
                    pen = new SolidPenAttribute(Color.Transparent, 1, DashStyle.Solid);
                }
            }
            else
            {
                pen = new SolidPenAttribute(ForeColor.Color, 1, DashStyle.Solid);
            }


            var data = BarType.Data;
            data[0].Value = pen;
            data[1].Value = brush;
            data[2].Value = new Rectangle(new Point(0, 0), Info.Size);
            data[3].Value = gradient;
            data[4].Value = false;
            data[5].Value = Color.Transparent;
            data[6].Value = Info.Object.FrameType == null ? 0 : Info.Object.FrameType.Value;
            data[9].Value = Info.Object.FrameType != null && Info.Object.FrameType.Value > 0 ? Info.Object.FrameDistance == null ? 5 : Info.Object.FrameDistance.Value : 0;

            data[8].Value = Info.Object.FrameColor == null ? Color.Transparent : Info.Object.FrameColor.ColorValue.Color;
            data[10].Value = Info.Object.FrameWidth == null ? 0 : Info.Object.FrameWidth.Value;
            data[11].Value = Info.Object.FrameInnerColor == null ? Color.Transparent : Info.Object.FrameInnerColor.ColorValue.Color;

            BarType.Data = data;
        }
        /// <summary>
        /// Reverse direction: only the brush colour from slot 1 and the size flow back. Slot 1 must
        /// hold a BrushAttribute.
        /// </summary>
        public static void setBarData(IBar Info, DynamicBar BarType)
        {
            Info.Object.ForeColor.Value = (BarType.Data[1].Value as BrushAttribute).Color.CreateReferenceObject();
            Info.Size = BarType.Size;
        }
        #endregion

        #region Default Controls

        /// <summary>
        /// Takes a unique name from the manager and builds the graphic with the creator delegate.
        /// It then asks the type portal for a business object of the given kind, tied to the
        /// graphic's name and ID. The setter copies graphic data into that object, and the manager
        /// finally loads the item by its ID.
        /// </summary>
        private void CreateDefaultControl<CtrlType, BOType>(string CtrlName, PictureElement.eTypes BOEnum, LibCreator<CtrlType> Create, setBOTypeData<CtrlType, BOType> Setter)
            where CtrlType : DynamicBaseButton
            where BOType : IPictureElement
        {
            //----- Generate Button-----//
            string name = GetUniqueName(_Manager, CtrlName);
            CtrlType newButton = Create(name);
            //------- BO ----------//
            BOType newButtonBO =
                (BOType)_TypePortal.CreateType(BOEnum, newButton.ItemName, newButton.ID);
            Setter(newButtonBO, newButton);
            //-- add to Manager --//
            _Manager.DirectLoadAndAddItem(newButtonBO.ID);
        }





        /// <summary>
        /// Copies font and font colour from the text item into the display object, each only when
        /// that property exists. It also sets Transparent to false whenever that property is
        /// present.
        /// </summary>
        private static void setControlData(ControlsDisplayObject Info, TextItem text)
        {
            // Font
            if (Info.Font != null)
            {
                Info.Font.Value = text.Font.SolidFont;
            }
            if (Info.FontColor != null)
            {
                // Font Color
                Info.FontColor.Value = text.Brush.Color.CreateReferenceObject();
            }
            if (Info.Transparent != null)
            {
                Info.Transparent.Value = false;
            }
        }

        /// <summary>
        /// Replaces the button text with a freshly built static text and sets the item size; Data
        /// is left untouched.
        /// </summary>
        private static void setControlData(DynamicBaseButton ButtonType, Size ItemSize, ControlsDisplayObject Info)
        {
            // Text
            // Static Text for new Control
            StaticText text = CreateControlStaticText(ButtonType, Info);
            ButtonType.Text = text;
            ButtonType.ItemSize = ItemSize;
            // no Data for Button
        }

        #endregion
        #endregion
        #region updated Control Creation

        // Font: Arial 16pt
        // Font Color: Black
        // Color: Silver

        private static StaticText CreateControlStaticText(DynamicBaseButton ButtonType, ControlsDisplayObject Info)
        {
            // Each default is replaced only when the display object has the matching property.
            SolidFontAttribute Font = new SolidFontAttribute("Arial", 16, FontStyle.Regular);
            // Font
            if (Info.Font != null)
            {
                Font = new SolidFontAttribute(Info.Font.Value.FontFamily.Name, Info.Font.Value.Size, Info.Font.Value.Style);
            }
            BrushAttribute brush = new BrushAttribute(Color.Black);
            if (Info.FontColor != null)
            {
                brush = new BrushAttribute(Info.FontColor.ColorValue.Color);
            }
            Color col = ColorSilver;
            if (Info.Transparent != null)
            {
                col = Info.Transparent.Value ? Color.Transparent : ColorSilver;
            }

            // The button's existing StaticText is modified in place and returned, so its first
            // graphic must be a TextItem.
            StaticText s = ButtonType.Text;

            // Text on Button
            TextItem tSymbol = s.Graphic[0] as TextItem;
            // Sliders use the transparent-or-silver colour. Combo and check boxes use their own
            // BackColor, or ColorSilver if it is absent, but a missing Transparent property forces
            // ColorSilver. Other kinds keep the brush's initial background. Combo and check boxes
            // also take their caption text.
            if (Info is SliderDisplayObject)
            {
                brush.BackColor = col;
            }
            else if (Info is ComboBoxDisplayObject)
            {
                col = ((ComboBoxDisplayObject)Info).BackColor == null ? ColorSilver : ((ComboBoxDisplayObject)Info).BackColor.ColorValue.Color;
                brush.BackColor = Info.Transparent == null ? ColorSilver : Info.Transparent.Value ? Color.Transparent : col;
                tSymbol.AllText(((ComboBoxDisplayObject)Info).DisplayValue);
            }
            else if (Info is CheckBoxDisplayObject)
            {
                col = ((CheckBoxDisplayObject)Info).BackColor == null ? ColorSilver : ((CheckBoxDisplayObject)Info).BackColor.ColorValue.Color;
                brush.BackColor = Info.Transparent == null ? ColorSilver : Info.Transparent.Value ? Color.Transparent : col;
                // The check box caption is resolved from a referenced text item.
                var CheckTextOb = ((CheckBoxDisplayObject)Info).DisplayValue.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
                tSymbol.AllText(CheckTextOb.TextValue);
            }
            // Font, brush, extended back colour ID and pen colour are applied after the branches,
            // so every kind receives them.
            tSymbol.UpdateFont(Font);
            tSymbol.UpdateBrush(brush);
            tSymbol.BackColorEx(brush.ExtendedBackColorID);
            tSymbol.PenColorEx = brush.Color;

            return s;
        }
        #endregion

        #region generate Control Types updated for Olga_Grid
        public static void setPanelData(Panel panel, IPanel info)
        {
            // The size is passed through SizeCheck before it is applied.
            panel.ItemSize = SizeCheck(info.Size);
        }

        /// <summary>
        /// Reverse direction for check boxes: font and colours come from the first text graphic,
        /// then the size.
        /// </summary>
        public static void setCheckBoxData(ICheckBox Info, DynamicCheckBox ButtonType)
        {
            TextItem tSymbol = (ButtonType.Text.Graphic[0] as TextItem);
            setControlData(Info.Object, tSymbol);
            Info.Size = ButtonType.Size;
        }

        /// <summary>
        /// Dispatches on VisualType in the same way as setBarData, with zero selecting the plain
        /// variant.
        /// </summary>
        public static void setCheckBoxData(DynamicCheckBox ButtonType, ICheckBox Info)
        {
            ButtonType.Opacity = Info.Opacity;
            if (Info.Object.VisualType.Value == 0)
                setCheckBoxData_NoStyle(ButtonType, Info);
            else
                setCheckBoxData_Styled(ButtonType, Info);
        }
        public static void setCheckBoxData_NoStyle(DynamicCheckBox ButtonType, ICheckBox Info)
        {
            ButtonType.Opacity = Info.Opacity;
            //--------------------------------------//
            // Configure new Control
            var data = ButtonType.Data;
            StringAlignment alignment = StringAlignment.Near;
            // Builds the caption through CreateControlStaticText. It then swaps the caption's
            // graphic for a new symbol holding a copy of the text item with near alignment and the
            // same font, brush, origin and line alignment.
            var button_text = CreateControlStaticText(ButtonType, Info.Object);
            var tSymbol = (button_text.Graphic[0] as TextItem);
            TextItem text = new TextItem(tSymbol.Font, tSymbol.Brush, tSymbol.Origin, alignment, tSymbol.LineAlign);
            text.Text = tSymbol.Text;
            VisuSymbolEx symbol = new VisuSymbolEx();
            symbol.Add(text);
            button_text.Graphic = symbol;
            data[0].Value = button_text;

            data[1].Value = SizeCheck(Info.Size);
            // Missing WinStandard or Frame properties read as false. Slot 4 is reset to the
            // default CheckboxStyle.
            data[2].Value = Info.Object.WinStandard != null && Info.Object.WinStandard.Value;
            data[3].Value = Info.Object.Frame != null && Info.Object.Frame.Value;
            data[4].Value = default(CheckboxStyle);

            ButtonType.Data = data;
        }
        /// <summary>
        /// Fills slots 0 to 3 as the plain variant does. Slot 4 instead holds the style mapped from
        /// the style-guide reference, or from DefaultStyleElement when that reference is missing or
        /// not an ICheckBoxStyle.
        /// </summary>
        public static void setCheckBoxData_Styled(DynamicCheckBox ButtonType, ICheckBox Info)
        {
            ButtonType.Opacity = Info.Opacity;
            var data = ButtonType.Data;
            StringAlignment alignment = StringAlignment.Near;
            var button_text = CreateControlStaticText(ButtonType, Info.Object);
            var tSymbol = (button_text.Graphic[0] as TextItem);
            TextItem text = new TextItem(tSymbol.Font, tSymbol.Brush, tSymbol.Origin, alignment, tSymbol.LineAlign);
            text.Text = tSymbol.Text;
            VisuSymbolEx symbol = new VisuSymbolEx();
            symbol.Add(text);
            button_text.Graphic = symbol;
            data[0].Value = button_text;
            data[1].Value = SizeCheck(Info.Size);
            data[2].Value = Info.Object.WinStandard != null && Info.Object.WinStandard.Value;
            data[3].Value = Info.Object.Frame != null && Info.Object.Frame.Value;
            var defaultStyle = Info.Object.StyleGuide?.Value.RealObject as ICheckBoxStyle;
            if (defaultStyle == null)
            {
                defaultStyle = Info.Object.DefaultStyleElement as ICheckBoxStyle;
            }
            var defaultStyleGuide = StyleGuideMapper.MapCheckBoxStyle(defaultStyle, defaultStyle.GetAllPropertyDefinition().DefaultProps);

            data[4].Value = defaultStyleGuide;

            ButtonType.Data = data;
        }

        /// <summary>
        /// Mirrors the reverse setCheckBoxData for radio buttons.
        /// </summary>
        public static void setRadioButtonData(IRadioButton Info, DynamicRadioButton ButtonType)
        {
            TextItem tSymbol = (ButtonType.Text.Graphic[0] as TextItem);
            setControlData(Info.Object, tSymbol);
            Info.Size = ButtonType.Size;
        }

        /// <summary>
        /// Radio buttons use the generic button path, setting only the caption and the checked
        /// size, with no Data slots.
        /// </summary>
        public static void setRadioButtonData(DynamicRadioButton ButtonType, IRadioButton Info)
        {
            //--------------------------------------//
            // Configure new Control
            setControlData(ButtonType,
                SizeCheck(Info.Size), Info.Object);
            ButtonType.Opacity = Info.Opacity;
        }
        #endregion



    }
    #endregion
}
