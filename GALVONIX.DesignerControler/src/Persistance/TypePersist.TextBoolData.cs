/*
 * Copies display settings between string and boolean display objects and the DynamicText or
 * DynamicDigit items that draw them. The forward methods edit the item's Data attribute list slot
 * by slot, with each slot picked by a TextAttributeIndecies member cast to int, and then assign
 * the list back to Data. The public entry points choose an unstyled path when VisualType is zero
 * and a styled path otherwise. The styled path takes its font and brush from a resolved style
 * element; the unstyled path takes them from SetSimpleDefinition. The setTextData(Info, TextType)
 * overloads go the other way, writing the item's font, colours and multiline settings back onto
 * the display object.
 */
using GALVONIX.Common.BusinessObjects.Reference;
using GALVONIX.Common.Utilities.Globalization;
using GALVONIX.Designer.Common;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.LogicLayer.Contract;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using System;
using System.Collections.Generic;
using GALVONIX.TextItem.BusinessObjects;
using System.Drawing;
using GALVONIX.ProjectData.LogicLayer.StyleGuide;
using GALVONIX.ProjectData.BusinessObjects.StyleGuide;
using GALVONIX.Common.Utilities;
using GALVONIX.DesignerControler;
using GALVONIX.ProjectData.BusinessObjects;

namespace GALVONIX.DesignerControler.Persistance
{
	public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
	{
		#region TypePersist methods
		/// <summary>
		/// Fills a tag string item without a style guide. Near/Near alignment and single-line are
		/// written first as defaults, and the multiline block replaces them only when MultiLine is
		/// true.
		/// </summary>
		private static void setTextData_NoStyle(DynamicText TextType, ITagStringDisplay Info)
		{
			// Every slot is reached through the list indexer, so the list must already hold an
			// entry at each index used here, or the indexer throws.
			List<AttributeValue> txtList = TextType.Data;
			SolidFontAttribute fAtt = null;
			BrushAttribute bAtt = null;
			// Both attributes start null and are filled through the ref parameters.
			SetSimpleDefinition(Info.Object, ref fAtt, ref bAtt);
			txtList[(int)TextAttributeIndecies.Font].Value = fAtt;
			txtList[(int)TextAttributeIndecies.Brush].Value = bAtt;
			txtList[(int)TextAttributeIndecies.TextAlign].Value = StringAlignment.Near;
			txtList[(int)TextAttributeIndecies.LineAlign].Value = StringAlignment.Near;
			txtList[(int)TextAttributeIndecies.Value].Value = GetStringValue(Info);
			txtList[(int)TextAttributeIndecies.Multiline].Value = false;

			if (Info.Object.MultiLine.Value)
			{
				// Runs before GetObjectSize is read below for the multiline bounds.
				updateTextHeight(Info.Object, Info, eTypeProps.All);
				if (Info.Object.Alignment != null)
				{
					StringAlignment lAlign;
					StringAlignment align;
					// The out arguments come back in line-then-text order, so lAlign goes to the
					// LineAlign slot and align goes to the TextAlign slot.
					mapTextAlign(Info.Object.Alignment.Value, out lAlign, out align);
					txtList[(int)TextAttributeIndecies.TextAlign].Value = align;
					txtList[(int)TextAttributeIndecies.LineAlign].Value = lAlign;
				}
				txtList[(int)TextAttributeIndecies.Multiline].Value = Info.Object.MultiLine.Value;
				// The bounds are anchored at the origin and sized like the object. For example, a
				// 120x40 object gives Rectangle(0, 0, 120, 40).
				txtList[(int)TextAttributeIndecies.MultilineBounds].Value = new Rectangle(new Point(0, 0),
					GetObjectSize(Info.Object));
			}

			// Even without a style guide, the Style slot gets a fresh, empty TagDisplayStyle.
			txtList[(int)TextAttributeIndecies.Style].Value = new TagDisplayStyle();

			// A missing TextMargin is stored as Size(0, 0).
			if (Info.Object.TextMargin != null)
			{
				txtList[(int)TextAttributeIndecies.TextMargin].Value = Info.Object.TextMargin.Value;
			}
			else
			{
				txtList[(int)TextAttributeIndecies.TextMargin].Value = new Size(0, 0);
			}

			TextType.Data = txtList;
			TextType.Opacity = Info.Opacity;
		}

		/// <summary>
		/// Sets the text item's properties from the display type
		/// </summary>
		/// <param name="Info">The display type</param>
		/// <param name="TextType">The text item</param>
		public static void setTextData(ITagStringDisplay Info, DynamicText TextType)
		{
			// Requires TextType.Font to be a SolidFontAttribute, because the 'as' cast yields null
			// for any other type.
			Info.Object.Font.Value = (TextType.Font as SolidFontAttribute).SolidFont;
			Info.Object.FontColor.Value = GraphicsItem.Colors.CreateReferenceObject(TextType.Brush.Color);
			Info.Object.BackColor.Value = GraphicsItem.Colors.CreateReferenceObject(TextType.Brush.BackColor);
			// Uses Color equality, which compares the colour's name and known-colour state as well
			// as its ARGB value. A zero-alpha colour built with FromArgb therefore does not count
			// as Color.Transparent here, unlike the alpha test in the const overload.
			Info.Object.Transparent.Value = (System.Drawing.Color.Transparent == TextType.Brush.BackColor);
			Info.Object.MultiLine.Value = TextType.Multiline;
			if (Info.Object.MultiLine.Value)
			{
				// Alignment is written only when present, as in the forward mapping.
				if (Info.Object.Alignment != null)
				{
					// Converts the item's TextAlign back into the display object's alignment
					// value.
					Info.Object.Alignment.Value = mapMode(TextType.TextAlign);
				}
				// Called after MultiLine and Alignment are written, so the height update sees the
				// new values.
				updateTextHeight(Info.Object, Info, eTypeProps.All);
			}
		}

		/// <summary>
		/// Refreshes only the Value slot. Display.Value.RealObject must be a TextItem, or txtObj is
		/// null.
		/// </summary>
		public static void setTextData_Text(DynamicText TextType, IConstStringDisplay Info)
		{
			List<AttributeValue> txtList = TextType.Data;
			TextItem.BusinessObjects.TextItem txtObj = Info.Object.Display.Value.RealObject as TextItem.BusinessObjects.TextItem;
			txtList[(int)TextAttributeIndecies.Value].Value = txtObj.TextValue;
			TextType.Data = txtList;
		}

		/// <summary>
		/// Opacity is set here before dispatch, and both helpers set it again.
		/// </summary>
		public static void setTextData(DynamicText TextType, IConstStringDisplay Info)
		{
			TextType.Opacity = Info.Opacity;

			// The enum is compared as an int: zero takes the unstyled path, and any other value
			// takes the styled path.
			if ((int)Info.Object.VisualType.Value == 0/*VisualType.None*/)
			{
				setTextData_NoStyle(TextType, Info);
				return;
			}
			setTextData_Styled(TextType, Info);
		}

		/// <summary>
		/// Fills a constant string item from a style. The element comes from StyleGuide when that
		/// resolves to an ITagDisplayStyle, otherwise from DefaultStyleElement.
		/// </summary>
		private static void setTextData_Styled(DynamicText TextType, IConstStringDisplay Info)
		{
			List<AttributeValue> txtList = TextType.Data;
			ITagDisplayStyle styleElement = null;
			if(Info.Object.StyleGuide != null)
			{
				styleElement = Info.Object.StyleGuide.Value.RealObject as ITagDisplayStyle;
			}

			// Also catches a StyleGuide whose RealObject is not an ITagDisplayStyle.
			if(styleElement == null)
			{
				styleElement = Info.Object.DefaultStyleElement as ITagDisplayStyle;
			}
			// The font and brush below come from the mapped style's FontElement, so the display
			// object's own font and colour are not used on this path.
			TagDisplayStyle tagDisplayStyle = StyleGuideMapper.MapTagDisplayStyle(styleElement,
						styleElement.GetAllPropertyDefinition().DefaultProps);

			txtList[(int)TextAttributeIndecies.Style].Value = tagDisplayStyle;
			txtList[(int)TextAttributeIndecies.Font].Value = new SolidFontAttribute(tagDisplayStyle.FontElement.Font);
			txtList[(int)TextAttributeIndecies.Brush].Value = new BrushAttribute(tagDisplayStyle.FontElement.FontColor);
			txtList[(int)TextAttributeIndecies.TextAlign].Value = StringAlignment.Near;
			txtList[(int)TextAttributeIndecies.LineAlign].Value = StringAlignment.Near;
			// The shown text is taken from the referenced TextItem, not from the style.
			var constItem = Info.Object.Display.Value.RealObject as TextItem.BusinessObjects.TextItem;
			txtList[(int)TextAttributeIndecies.Value].Value = constItem.TextValue;
			txtList[(int)TextAttributeIndecies.Multiline].Value = false;

			// Unlike the unstyled paths, this branch does not call updateTextHeight before reading
			// GetObjectSize.
			if (Info.Object.MultiLine.Value)
			{
				if (Info.Object.Alignment != null)
				{
					StringAlignment lAlign;
					StringAlignment align;
					mapTextAlign(Info.Object.Alignment.Value, out lAlign, out align);
					txtList[(int)TextAttributeIndecies.TextAlign].Value = align;
					txtList[(int)TextAttributeIndecies.LineAlign].Value = lAlign;
				}
				txtList[(int)TextAttributeIndecies.Multiline].Value = Info.Object.MultiLine.Value;
				txtList[(int)TextAttributeIndecies.MultilineBounds].Value = new Rectangle(new Point(0, 0),
					GetObjectSize(Info.Object));
			}

			if (Info.Object.TextMargin != null)
			{
				txtList[(int)TextAttributeIndecies.TextMargin].Value = Info.Object.TextMargin.Value;
			}
			else
			{
				txtList[(int)TextAttributeIndecies.TextMargin].Value = new Size(0, 0);
			}

			TextType.Data = txtList;
			// Both constant-string fill paths set Constant to true.
			TextType.Constant = true;
			TextType.Opacity = Info.Opacity;
		}

		/// <summary>
		/// Mirrors the tag-string unstyled path, except that the text comes from the referenced
		/// TextItem and Constant is set.
		/// </summary>
		private static void setTextData_NoStyle(DynamicText TextType, IConstStringDisplay Info)
		{
			List<AttributeValue> txtList = TextType.Data;
			SolidFontAttribute fAtt = null;
			BrushAttribute bAtt = null;
			SetSimpleDefinition(Info.Object, ref fAtt, ref bAtt);
			txtList[(int)TextAttributeIndecies.Font].Value = fAtt;
			txtList[(int)TextAttributeIndecies.Brush].Value = bAtt;
			txtList[(int)TextAttributeIndecies.TextAlign].Value = StringAlignment.Near;
			txtList[(int)TextAttributeIndecies.LineAlign].Value = StringAlignment.Near;
			// Display.Value.RealObject must be a TextItem, or constItem is null when TextValue is
			// read.
			var constItem = Info.Object.Display.Value.RealObject as TextItem.BusinessObjects.TextItem;
			txtList[(int)TextAttributeIndecies.Value].Value = constItem.TextValue;
			txtList[(int)TextAttributeIndecies.Multiline].Value = false;

			if (Info.Object.MultiLine.Value)
			{
				updateTextHeight(Info.Object, Info, eTypeProps.All);
				if (Info.Object.Alignment != null)
				{
					StringAlignment lAlign;
					StringAlignment align;
					mapTextAlign(Info.Object.Alignment.Value, out lAlign, out align);
					txtList[(int)TextAttributeIndecies.TextAlign].Value = align;
					txtList[(int)TextAttributeIndecies.LineAlign].Value = lAlign;
				}
				txtList[(int)TextAttributeIndecies.Multiline].Value = Info.Object.MultiLine.Value;
				txtList[(int)TextAttributeIndecies.MultilineBounds].Value = new Rectangle(new Point(0, 0),
					GetObjectSize(Info.Object));
			}

			txtList[(int)TextAttributeIndecies.Style].Value = new TagDisplayStyle();

			if (Info.Object.TextMargin != null)
			{
				txtList[(int)TextAttributeIndecies.TextMargin].Value = Info.Object.TextMargin.Value;
			}
			else
			{
				txtList[(int)TextAttributeIndecies.TextMargin].Value = new Size(0, 0);
			}

			TextType.Data = txtList;
			TextType.Constant = true;
			TextType.Opacity = Info.Opacity;
		}

		/// <summary>
		/// Sets the text item's properties from the display type
		/// </summary>
		/// <param name="Info">The display type</param>
		/// <param name="TextType">The text item</param>
		public static void setTextData(IConstStringDisplay Info, DynamicText TextType)
		{
			// Writes a constant string item back to its display object. The same
			// SolidFontAttribute requirement applies here as in the tag overload.
			Info.Object.Font.Value = (TextType.Font as SolidFontAttribute).SolidFont;
			Info.Object.FontColor.Value = GraphicsItem.Colors.CreateReferenceObject(TextType.Brush.Color);
			// BackColor is optional on constant displays and is written only when present.
			if (Info.Object.BackColor != null)
			{
				Info.Object.BackColor.Value = GraphicsItem.Colors.CreateReferenceObject(TextType.Brush.BackColor);
			}
			// Transparency is judged by alpha alone. For example, ARGB (0, 255, 255, 255) counts
			// as transparent.
			Info.Object.Transparent.Value = (0 == TextType.Brush.BackColor.A);
			Info.Object.MultiLine.Value = TextType.Multiline;
			if (Info.Object.MultiLine.Value)
			{
				if (Info.Object.Alignment != null)
				{
					Info.Object.Alignment.Value = mapMode(TextType.TextAlign);
				}
				// Called after MultiLine and Alignment are written.
				updateTextHeight(Info.Object, Info, eTypeProps.All);
			}
		}

    /// <summary>
    /// Dispatches on VisualType the same way the constant-string overload does, after copying
    /// Opacity.
    /// </summary>
    public static void setBoolData(DynamicDigit BoolType, ITagBoolDisplay Info)
    {
      BoolType.Opacity = Info.Opacity;

      if((int)Info.Object.VisualType.Value == 0/*VisualType.None*/)
      {
		setBoolData_NoStyle(BoolType, Info);
        return;
      }
      setBoolData_Styled(BoolType, Info);
    }
    /// <summary>
    /// Fills a boolean digit item from a resolved style element, using the same
    /// StyleGuide-then-DefaultStyleElement order as the string path.
    /// </summary>
    private static void setBoolData_Styled(DynamicDigit BoolType, ITagBoolDisplay Info)
    {
      List<AttributeValue> txtList = BoolType.Data;
      ITagDisplayStyle styleElement = null;
      if (Info.Object.StyleGuide != null)
      {
        styleElement = Info.Object.StyleGuide.Value.RealObject as ITagDisplayStyle;
      }

      if (styleElement == null)
      {
        styleElement = Info.Object.DefaultStyleElement as ITagDisplayStyle;
      }
      TagDisplayStyle tagDisplayStyle = StyleGuideMapper.MapTagDisplayStyle(styleElement,
            styleElement.GetAllPropertyDefinition().DefaultProps);

      txtList[(int)TextAttributeIndecies.Style].Value = tagDisplayStyle;
      txtList[(int)TextAttributeIndecies.Font].Value = new SolidFontAttribute(tagDisplayStyle.FontElement.Font);
      txtList[(int)TextAttributeIndecies.Brush].Value = new BrushAttribute(tagDisplayStyle.FontElement.FontColor);
      txtList[(int)TextAttributeIndecies.TextAlign].Value = StringAlignment.Near;
      // Boolean items default the line alignment to Far, whereas every text path here defaults it
      // to Near.
      txtList[(int)TextAttributeIndecies.LineAlign].Value = StringAlignment.Far;
      txtList[(int)TextAttributeIndecies.Multiline].Value = false;
      // Without a Display reference the value shown is "0"; otherwise it is the Display's
      // DisplayString.
      txtList[(int)TextAttributeIndecies.Value].Value = Info.Object.Display == null ? "0" : Info.Object.Display.DisplayString;

      if(Info.Object.MultiLine.Value)
      {
        if(Info.Object.Alignment != null)
        {
          StringAlignment lAlign;
          StringAlignment align;
          mapTextAlign(Info.Object.Alignment.Value, out lAlign, out align);
          txtList[(int)TextAttributeIndecies.TextAlign].Value = align;
          txtList[(int)TextAttributeIndecies.LineAlign].Value = lAlign;
        }
        // The multiline block replaces the Near/Far defaults only when an Alignment is present.
        txtList[(int)TextAttributeIndecies.Multiline].Value = Info.Object.MultiLine.Value;
        txtList[(int)TextAttributeIndecies.MultilineBounds].Value = new Rectangle(new Point(0, 0),
          GetObjectSize(Info.Object));
      }

      // A missing TextMargin is stored as Size(0, 0).
      if (Info.Object.TextMargin != null)
      {
        txtList[(int)TextAttributeIndecies.TextMargin].Value = Info.Object.TextMargin.Value;
      }
      else
      {
        txtList[(int)TextAttributeIndecies.TextMargin].Value = new Size(0, 0);
      }

      BoolType.Data = txtList;
      // The digit item is marked non-numeric after its data is written back.
      BoolType.Numeric = false;
    }

    #endregion TypePersist methods

  }
}
