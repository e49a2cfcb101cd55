/*
 * Copies a stored button key's settings (IButtonKey) into the designer ButtonKey's list of
 * attribute values, and holds small helpers that map alignment codes, bitmap draw modes and sizes.
 * setButtonKeyData fills the LED state display and the two dynamic function bitmap slots, then
 * calls setButtonKeyBaseData. That method picks a styled or an unstyled path to get the font,
 * brush and per-state font colors, then fills the normal, pressed, state and input slots. The slot
 * list is shared state addressed by fixed index, and later groups are copied from slots 1, 2, 4, 6
 * and 11, so those must hold their values before SetObjectContent runs.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ButtonKey;
using GALVONIX.GraphicEngine;
using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.Utilities;
using GALVONIX.Designer.Common;
using GALVONIX.LogicLayer.Contract;
using GALVONIX.Picture.LogicLayer;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.ProjectData.BusinessObjects.StyleGuide;
using GALVONIX.ProjectData.LogicLayer;
using GALVONIX.ProjectData.LogicLayer.StyleGuide;
using GALVONIX.TextItem.BusinessObjects;
using DDigit = GALVONIX.DesignerModel.DynamicDigit;

namespace GALVONIX.DesignerControler.Persistance
{
	public partial class TypePersist : IBasePersist<DynamicGraphic, IBaseItemList<DynamicGraphic>>, ITypePersist
	{
		#region ButtonKey Persist

		/// <summary>
		/// Fills the normal, pressed, state and input slots of UIKey.Data from DBKey. Slots 16, 21,
		/// 26, 31 and 36 each start a group of five: text 1, text 2, bitmap, function bitmap and
		/// back color. A group that is not driven by a dynamic setting is a copy of the normal
		/// object content.
		/// </summary>
		static public void setButtonKeyBaseData( GALVONIX.DesignerModel.ButtonKey.ButtonKey UIKey, IButtonKey DBKey )
		{
			// These stay black unless the styled path replaces them. They are the fallback pen
			// colors for pressed, state and input text that has no ForeColor of its own.
			Color StyleFontColorActive = Color.Black;
			Color StyleFontColorInActive = Color.Black;
			Color StyleFontColorPressed = Color.Black;
			Color StyleFontColorSelected = Color.Black;

			UIKey.Opacity = DBKey.Opacity;

			List<GALVONIX.DesignerModel.AttributeValue> values = UIKey.Data;
			// Default font for the unstyled path when DBKey.Object.Font is null. The styled path
			// replaces it.
			Font skfont = new System.Drawing.Font( "Arial", 16 );
			SolidFontAttribute TextFont = null;
			BrushAttribute TextBrush = null;

			// A VisualType that is present and non-zero selects the style guide path. A null or
			// zero VisualType uses the key's own colors and font. Either path must leave TextFont
			// and TextBrush set, because both go into the RectTextItem below.
			if( (DBKey.Object.VisualType != null) && (DBKey.Object.VisualType.Value != 0) )
				setButtonKeyData_Styled( UIKey, DBKey, ref values, ref StyleFontColorActive, ref StyleFontColorInActive, ref StyleFontColorPressed, ref StyleFontColorSelected, ref skfont, ref TextFont, ref TextBrush );
			else
				setButtonKeyData_NoStyle( UIKey, DBKey, ref values, ref StyleFontColorActive, ref StyleFontColorInActive, ref StyleFontColorPressed, ref StyleFontColorSelected, ref skfont, ref TextFont, ref TextBrush );

			values[0].Value = SizeCheck( DBKey.Size );
			values[1].CValue<RectTextItem>();

			StringAlignment Text, Line;
			mapTextAlign( DBKey.Object.Alignment.Value, out Text, out Line );

			// One text item, with an empty rectangle and the alignment just mapped, is reused for
			// every text slot. Only its text and pen color change between slots, and each slot
			// receives a Clone taken right after its text is set, not rtext itself.
			RectTextItem rtext = new GALVONIX.GraphicEngine.RectTextItem( TextFont, TextBrush, new Rectangle(), Text, Line, true );
			
			// The as cast gives null when the referenced object is not a TextItem, and TextValue
			// is then read on null. Text1 and Text2 must therefore reference text items.
			GALVONIX.TextItem.BusinessObjects.TextItem tiText1 = DBKey.Object.Text1.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
			rtext.AllText( tiText1.TextValue );

			values[1].Value = ( RectTextItem )rtext.Clone();

			GALVONIX.TextItem.BusinessObjects.TextItem tiText2 = DBKey.Object.Text2.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
			rtext.AllText( tiText2.TextValue );

			values[2].Value = ( RectTextItem )rtext.Clone();

			// Slot 3 stores the draw mode as an int code: Fill is 0, Tile is 1 and Original is 2.
			values[3].Value = mapBmpDrawType( DBKey.Object.DisplayType.Value );

			values[4].Value = CreateDrawingImage( DBKey.Object.Bitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap );
			// Without a pressed state, slot 5 gets an empty ImageData rather than a copy of the
			// normal bitmap.
			values[5].Value = ( DBKey.HasPressed ? CreateDrawingImage( DBKey.Pressed.Bitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap ) : new ImageData() );
			values[7].Value = GALVONIX.DesignerModel.ButtonKey.ButtonKeyBase.HiColor;
			values[8].Value = GALVONIX.DesignerModel.ButtonKey.ButtonKeyBase.LoColor;

            // A missing margin stores a Size of 0,0 in slot 9, and likewise in slot 10 below.
            if (DBKey.Object.TextMargin != null)
            {
                values[9].Value = DBKey.Object.TextMargin.Value;
            }
            else
            {
                values[9].Value = new System.Drawing.Size(0, 0);
            }

            if (DBKey.Object.FncBitmapMargin != null)
            {
                values[10].Value = DBKey.Object.FncBitmapMargin.Value;
            }
            else
            {
                values[10].Value = new System.Drawing.Size(0, 0);
            }

			values[11].Value = CreateDrawingImage( DBKey.Object.FncBitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap );

			// Pressed text reuses rtext with the pressed pen color, falling back to the pressed
			// style color. That pen color stays on rtext until SetContent sets another.
			if( DBKey.HasPressed )
			{
                if (DBKey.Pressed.ForeColor == null)
                    rtext.PenColorEx = StyleFontColorPressed;
                else
                    rtext.PenColorEx = DBKey.Pressed.ForeColor.ColorValue.Color;

				GALVONIX.TextItem.BusinessObjects.TextItem tiPressedText1 = DBKey.Pressed.Text1.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
				rtext.AllText( tiPressedText1.TextValue );

				values[12].Value = ( RectTextItem )rtext.Clone();

				GALVONIX.TextItem.BusinessObjects.TextItem tiPressedText2 = DBKey.Pressed.Text2.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
				rtext.AllText( tiPressedText2.TextValue );

				values[13].Value = ( RectTextItem )rtext.Clone();

				values[14].Value = CreateDrawingImage( DBKey.Pressed.FncBitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap );
				values[15].Value = ( DBKey.Pressed.BackColor == null ? ColorSilver : DBKey.Pressed.BackColor.ColorValue.Color );
				// Group 21 receives the normal object content in both branches.
				SetObjectContent( values, 21 );
			}
			else
			{
				// Without a pressed state, the pressed slots mirror the normal text 1, text 2,
				// function bitmap and back color slots.
				values[12].Value = values[1].Value;
				values[13].Value = values[2].Value;
				values[14].Value = values[11].Value;
				values[15].Value = values[6].Value;
				SetObjectContent( values, 21 );
			}

            // Group 16 is always a copy of the normal object content.
            SetObjectContent( values, 16 );

            // State content is used only when the key has a dynamic state and a non-zero action;
            // otherwise group 26 copies the normal content. Group 31 copies the normal content in
            // both cases. A missing state fore color falls back to the inactive style color, and a
            // missing back color to ColorSilver.
            if ((DBKey.DynState) && (DBKey.State.Action.Value != 0))  //Check if anormal state
            {
                GALVONIX.TextItem.BusinessObjects.TextItem tiText3 = DBKey.State.Text1.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
                GALVONIX.TextItem.BusinessObjects.TextItem tiText4 = DBKey.State.Text2.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;

                SetContent( values, 26, rtext, (DBKey.State.ForeColor == null ? StyleFontColorInActive : DBKey.State.ForeColor.ColorValue.Color),
                    tiText3.TextValue, tiText4.TextValue,
                    CreateDrawingImage( DBKey.State.Bitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap ),
                    CreateDrawingImage( DBKey.State.FncBitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap ),
                    (DBKey.State.BackColor == null ? ColorSilver : DBKey.State.BackColor.ColorValue.Color) );

                SetObjectContent( values, 31 );
            }
            else
            {
                SetObjectContent( values, 26 );
                SetObjectContent( values, 31 );
            }

			// Input content fills group 36, falling back to the active style font color and
			// ColorSilver. When DynInput is false, slots 36 to 40 are not written here and keep
			// their prior values.
			if( DBKey.DynInput )
			{
                GALVONIX.TextItem.BusinessObjects.TextItem tiInput1 = DBKey.Input.Text1.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;
                GALVONIX.TextItem.BusinessObjects.TextItem tiInput2 = DBKey.Input.Text2.Value.RealObject as GALVONIX.TextItem.BusinessObjects.TextItem;

                SetContent( values, 36, rtext, (DBKey.Input.ForeColor == null ? StyleFontColorActive : DBKey.Input.ForeColor.ColorValue.Color),
                    tiInput1.TextValue, tiInput2.TextValue,
                    CreateDrawingImage( DBKey.Input.Bitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap ),
                    CreateDrawingImage( DBKey.Input.FncBitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap ),
                    (DBKey.Input.BackColor == null ? ColorSilver : DBKey.Input.BackColor.ColorValue.Color) );
			}

			// The function bitmap alignment is split into its two StringAlignment parts for slots
			// 41 and 42. rtext keeps the text alignment mapped earlier.
			mapTextAlign( DBKey.Object.FncBitmapAlignment.Value, out Text, out Line );

			values[41].Value = Text;
			values[42].Value = Line;

            // Writes the list back through the Data property after every slot is set.
            UIKey.Data = values;
		}

		/// <summary>
		/// Builds a ButtonFullStyle from the style guide and marks slot 43 as styled. It returns
		/// the font, brush and per-state font colors through its ref parameters, and does not write
		/// slot 6.
		/// </summary>
		static private void setButtonKeyData_Styled( GALVONIX.DesignerModel.ButtonKey.ButtonKey UIKey, IButtonKey DBKey, ref List<GALVONIX.DesignerModel.AttributeValue> values, ref Color StyleFontColorActive, ref Color StyleFontColorInActive, ref Color StyleFontColorPressed, ref Color StyleFontColorSelected, ref Font skfont, ref SolidFontAttribute TextFont, ref BrushAttribute TextBrush )
		{
			// The linked style guide entry wins, and the key's default style element is the
			// fallback. defStyle must be non-null after both steps, because it is dereferenced
			// below without a check.
			IButtonStyle defStyle = null;

			if( DBKey.Object.StyleGuide != null )
				defStyle = DBKey.Object.StyleGuide.Value.RealObject as IButtonStyle;

            if (defStyle == null)
                defStyle = DBKey.Object.DefaultStyleElement as IButtonStyle;

			// Each of the five button states is mapped from the same style, using that state's own
			// property set from GetAllPropertyDefinition.
			ButtonFullStyle fullStyle = new ButtonFullStyle();
			fullStyle.DefaultButton = StyleGuideMapper.MapButtonStyle( defStyle, defStyle.GetAllPropertyDefinition().DefaultProps );
			fullStyle.InactiveButton = StyleGuideMapper.MapButtonStyle( defStyle, defStyle.GetAllPropertyDefinition().InactiveProps );
			fullStyle.SpecialButton = StyleGuideMapper.MapButtonStyle( defStyle, defStyle.GetAllPropertyDefinition().SpecialProps );
			fullStyle.PressedButton = StyleGuideMapper.MapButtonStyle( defStyle, defStyle.GetAllPropertyDefinition().PressedProps );
			fullStyle.InactiveSpecialButton = StyleGuideMapper.MapButtonStyle( defStyle, defStyle.GetAllPropertyDefinition().InactiveSpecialProps );

			values[43].Value = 1;
			values[44].Value = fullStyle;

			// A missing FollowBorder stores 0. NoBorderFrame is true only when it is present and
			// set.
			values[45].Value = ( DBKey.Object.FollowBorder == null ? 0 : DBKey.Object.FollowBorder.Value );
			values[46].Value = ( ( DBKey.Object.NoBorderFrame != null ) && DBKey.Object.NoBorderFrame.Value );

			skfont = fullStyle.DefaultButton.FontElement.Font;

			// The text font comes from the default state's font element. The brush and the four
			// state colors come from the style's per-state font colors.
			TextFont = new SolidFontAttribute( fullStyle.DefaultButton.FontElement.Font );
			TextBrush = new BrushAttribute( defStyle.Font.Color.Color );
			StyleFontColorActive = defStyle.Font.Color.Color;
			StyleFontColorInActive = defStyle.FontInactive.Color.Color;
			StyleFontColorPressed = defStyle.FontPressed.Color.Color;
			StyleFontColorSelected = defStyle.FontSpecial.Color.Color;
		}

		/// <summary>
		/// Unstyled path: marks slot 43 as 0, stores the key's back color (or ColorSilver) in slot
		/// 6, and derives font and brush from the key. The caller's Arial 16 font is kept when none
		/// is stored, and the state font colors keep their black defaults.
		/// </summary>
		static private void setButtonKeyData_NoStyle( GALVONIX.DesignerModel.ButtonKey.ButtonKey UIKey, IButtonKey DBKey, ref List<GALVONIX.DesignerModel.AttributeValue> values, ref Color StyleFontColorActive, ref Color StyleFontColorInActive, ref Color StyleFontColorPressed, ref Color StyleFontColorSelected, ref Font skfont, ref SolidFontAttribute TextFont, ref BrushAttribute TextBrush )
		{
			values[43].Value = 0;

            if (DBKey.Object.BackColor != null)
            {
                values[6].Value = DBKey.Object.BackColor.ColorValue.Color;
            }
            else
            {
                values[6].Value = ColorSilver;
            }

            if (DBKey.Object.Font != null)
            {
                skfont = DBKey.Object.Font.Value;
            }

			// TextFont is rebuilt from skfont's family name, size and style, whether skfont came
			// from the key or from the default.
			TextFont = new SolidFontAttribute( skfont.FontFamily.Name, skfont.Size, skfont.Style );

            if (DBKey.Object.ForeColor != null)
            {
                TextBrush = new BrushAttribute(DBKey.Object.ForeColor.ColorValue.Color);
            }
            else
            {
                TextBrush = new BrushAttribute(Color.Black);
            }

		}

		/// <summary>
		/// Fills the LED state display slots (47 to 53) and the two dynamic function bitmap groups
		/// (54 to 57 and 58 to 61), then calls setButtonKeyBaseData for the remaining slots.
		/// </summary>
		static public void setButtonKeyData( GALVONIX.DesignerModel.ButtonKey.ButtonKey UIKey, IButtonKey DBKey )
		{
			StringAlignment Text, Line;
			List<GALVONIX.DesignerModel.AttributeValue> values = UIKey.Data;

            if (DBKey.LEDStateDisplay.IsDynamic)
            {
                // Defaults for a dynamic LED are a white border pen, a white solid brush and an
                // empty gradient. They stay in effect when the dependency is 5 or Color1 is null.
                GradientAttribute fBrushGradient = new GradientAttribute();
                SolidPenAttribute fBorderPen = new SolidPenAttribute(Color.White, 1, System.Drawing.Drawing2D.DashStyle.Solid);
                BrushAttribute fBrushSolid = new BrushAttribute(Color.White);

                if ((DBKey.LEDStateDisplay.Dependency.Value != 5) && (DBKey.LEDStateDisplay.Color1 != null))
                {
                    GALVONIX.ProjectData.BusinessObjects.ColorGradient.IColorGradient currGradient = (DBKey.LEDStateDisplay.Color1.Color.GradientValue != null) ? DBKey.LEDStateDisplay.Color1.Color.GradientValue : null;

                    // A gradient color sets the gradient attribute by ID, and the solid brush
                    // stays white. Its border pen uses the gradient's start color only when
                    // IsDefault is set, and is transparent otherwise. A plain color is used for
                    // both the border pen and the solid brush.
                    if (currGradient != null)
                    {
                        fBrushGradient = new GradientAttribute(currGradient.ID);

                        fBorderPen = new SolidPenAttribute(((currGradient.IsDefault) ? currGradient.StartColorValue : Color.Transparent), 1, System.Drawing.Drawing2D.DashStyle.Solid);
                    }
                    else
                    {
                        fBorderPen = new SolidPenAttribute((DBKey.LEDStateDisplay.Color1.Color.ColorValue.Color), 1, System.Drawing.Drawing2D.DashStyle.Solid);

                        fBrushSolid = new BrushAttribute((DBKey.LEDStateDisplay.Color1.Color.ColorValue.Color));
                    }
                }

                // Slot 47 flags the LED display as active (1) or inactive (0).
                values[47].Value = 1;
                values[48].Value = fBorderPen;
                values[49].Value = fBrushSolid;
                values[50].Value = fBrushGradient;
                values[51].Value = DBKey.LEDStateDisplay.LEDStateDisplayMargin.Value;
                values[52].Value = DBKey.LEDStateDisplay.LEDStateDisplayAlignment.Value;
                values[53].Value = CreateDrawingImage((DBKey.LEDStateDisplay.EffectImage.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap));
            }
            else
            {
                // An inactive LED gets a transparent pen and brush, an empty gradient and an empty
                // image. Margin and alignment slots 51 and 52 are not written.
                values[47].Value = 0;
                values[48].Value = new SolidPenAttribute(Color.Transparent, 1, System.Drawing.Drawing2D.DashStyle.Solid);
                values[49].Value = new BrushAttribute(Color.Transparent);
                values[50].Value = new GradientAttribute();
                values[53].Value = new ImageData();
            }
            // A dynamic function bitmap stores its image, its alignment split into two parts, and
            // its margin (0,0 if absent). When it is not dynamic, only the image slot is reset to
            // an empty ImageData and the other three keep their values.
            if (DBKey.DynFunctionBitmap1.IsDynamic)
            {
                mapTextAlign(DBKey.DynFunctionBitmap1.FncBitmapAlignment.Value, out Text, out Line);
                
                values[54].Value = CreateDrawingImage(DBKey.DynFunctionBitmap1.FncBitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap);
                values[55].Value = Text;
                values[56].Value = Line;
                if (DBKey.DynFunctionBitmap1.FncBitmapMargin != null)
                {
                    values[57].Value = DBKey.DynFunctionBitmap1.FncBitmapMargin.Value;
                }
                else
                {
                    values[57].Value = new System.Drawing.Size(0, 0);
                }
            }
            else
            {
                values[54].Value = new ImageData();
            }
            if (DBKey.DynFunctionBitmap2.IsDynamic)
            {
                mapTextAlign(DBKey.DynFunctionBitmap2.FncBitmapAlignment.Value, out Text, out Line);

                values[58].Value = CreateDrawingImage(DBKey.DynFunctionBitmap2.FncBitmap.Value.RealObject as GALVONIX.ProjectData.BusinessObjects.Bitmaps.IBitmap);
                values[59].Value = Text;
                values[60].Value = Line;
                if (DBKey.DynFunctionBitmap2.FncBitmapMargin != null)
                {
                    values[61].Value = DBKey.DynFunctionBitmap2.FncBitmapMargin.Value;
                }
                else
                {
                    values[61].Value = new System.Drawing.Size(0, 0);
                }
            }
            else
            {
                values[58].Value = new ImageData();
            }

			// Base data is filled last, and it writes the list back to UIKey.Data.
			setButtonKeyBaseData( UIKey, DBKey );
		}

		/// <summary>
		/// Fills five consecutive slots from Base: text 1, text 2, bitmap, function bitmap and back
		/// color. Both texts use ForeColor, and rtext keeps that pen color after returning, so the
		/// next text slot starts from it.
		/// </summary>
		static private void SetContent( List<GALVONIX.DesignerModel.AttributeValue> values, int Base,
			RectTextItem rtext, Color ForeColor, string Text1, string Text2, ImageData Bitmap, ImageData FncBitmap, Color BackColor )
		{
			rtext.PenColorEx = ForeColor;

			rtext.AllText( Text1 );
			values[Base].Value = ( RectTextItem )rtext.Clone();

			rtext.PenColorEx = ForeColor;

			rtext.AllText( Text2 );
			values[Base + 1].Value = ( RectTextItem )rtext.Clone();

			values[Base + 2].Value = Bitmap;
			values[Base + 3].Value = FncBitmap;
			values[Base + 4].Value = BackColor;
		}

		/// <summary>
		/// Copies the normal object content into the five slots from Base, reading slots 1, 2, 4,
		/// 11 and 6 in that order. For example, Base 26 sets slot 26 from 1, 27 from 2, 28 from 4,
		/// 29 from 11 and 30 from 6.
		/// </summary>
		static private void SetObjectContent( List<GALVONIX.DesignerModel.AttributeValue> values, int Base )
		{
			values[Base].Value = values[1].Value;
			values[Base + 1].Value = values[2].Value;
			values[Base + 2].Value = values[4].Value;
			values[Base + 3].Value = values[11].Value;
			values[Base + 4].Value = values[6].Value;
		}

        /// <summary>
        /// A default bitmap yields an empty ImageData. Any other bitmap keeps its data and ID, and
        /// is flagged SVG when its image type is SVG. ibmp must be non-null, which the callers' as
        /// casts give only when the referenced object is an IBitmap.
        /// </summary>
        static private ImageData CreateDrawingImage(IBitmap ibmp)
		{
			if( !ibmp.IsDefault )
				return ( new ImageData( ibmp.BitmapData, ibmp.ID, ibmp.ImageType == eImageType.SVG ) );
            else
                return new ImageData();
		}

		#endregion

        #region ITypePersist Members

        /// <summary>
        /// Forwards to setBoolData with the same arguments.
        /// </summary>
        public void setBoolDigitByInfo( DDigit BoolType, ITagBoolDisplay Info )
		{
			setBoolData( BoolType, Info );
		}

		/// <summary>
		/// Forwards to setNumericData with the same arguments.
		/// </summary>
		public void setNumericDigitByInfo( DDigit numType, ITagNumericDisplay info )
		{
			setNumericData( numType, info );
		}

		#endregion

        /// <summary>
        /// Converts a draw mode to its stored int: Fill is 0, Tile is 1 and Original is 2, and any
        /// other value gives 0. It is the inverse of the int overload below, so each of the three
        /// modes survives a round trip.
        /// </summary>
        private static int mapBmpDrawType( GALVONIX.DesignerModel.ButtonKey.BitmapDraw Value )
		{
			switch( Value )
			{
				case ( BitmapDraw.Fill ):
					return 0;

				case ( BitmapDraw.Tile ):
					return 1;

				case ( BitmapDraw.Original ):
					return 2;
			}

			return 0;
		}

        /// <summary>
        /// Unknown codes fall back to Fill, matching the 0 default of the other overload.
        /// </summary>
        private static BitmapDraw mapBmpDrawType( int Mode )
		{
			switch( Mode )
			{
				case ( 0 ):
					return ( BitmapDraw.Fill );

				case ( 1 ):
					return ( BitmapDraw.Tile );

				case ( 2 ):
					return ( BitmapDraw.Original );
			}

			return ( BitmapDraw.Fill );
		}

		/// <summary>
		/// Packs a text and line alignment pair into a code from 0 to 8: Near/Near 0, Near/Far 1,
		/// Center/Center 2, Far/Near 3, Far/Far 4, Near/Center 5, Far/Center 6, Center/Near 7,
		/// Center/Far 8. A text value outside the three StringAlignment members gives 0.
		/// </summary>
		private static int mapTextAlign( StringAlignment Text, StringAlignment Line )
		{
			if( Text == StringAlignment.Near )
			{
				if( Line == StringAlignment.Near )
					return 0;
				else if( Line == StringAlignment.Center )
					return 5;
				else
					return 1;
			}
			else if( Text == StringAlignment.Center )
			{
				if( Line == StringAlignment.Near )
					return 7;
				else if( Line == StringAlignment.Far )
					return 8;
				else
					return 2;
			}
			else if( Text == StringAlignment.Far )
			{
				if( Line == StringAlignment.Near )
					return 3;
				else if( Line == StringAlignment.Center )
					return 6;
				else
					return 4;
			}

			return 0;
		}

		/// <summary>
		/// Unpacks a code using the table of the overload above. For example, 6 gives Text Far and
		/// Line Center, which packs back to 6. Codes outside 0 to 8 give Near for both parts.
		/// </summary>
		private static void mapTextAlign( int Mode, out StringAlignment Text, out StringAlignment Line )
		{
			switch( Mode )
			{
				case 0:
					Line = StringAlignment.Near;
					Text = StringAlignment.Near;
					return;

				case 1:
					Text = StringAlignment.Near;
					Line = StringAlignment.Far;
					return;

				case 2:
					Line = StringAlignment.Center;
					Text = StringAlignment.Center;
					return;

				case 3:
					Text = StringAlignment.Far;
					Line = StringAlignment.Near;
					return;

				case 4:
					Line = StringAlignment.Far;
					Text = StringAlignment.Far;
					return;

				case 5:
					Text = StringAlignment.Near;
					Line = StringAlignment.Center;
					return;

				case 6:
					Text = StringAlignment.Far;
					Line = StringAlignment.Center;
					return;

				case 7:
					Text = StringAlignment.Center;
					Line = StringAlignment.Near;
					return;

				case 8:
					Text = StringAlignment.Center;
					Line = StringAlignment.Far;
					return;
			}

			Line = StringAlignment.Near;
			Text = StringAlignment.Near;
		}

		/// <summary>
		/// An empty ID is replaced by the cache's default image ID before the lookup, so a bitmap
		/// without an ID resolves to the default image.
		/// </summary>
		private static IBitmap GetBitmapInstance( ImageData bmp )
		{
			if( bmp.ID == Guid.Empty )
				bmp.ID = ImageCache.Inst.GetDefaultImageID();

			return ImageCache.Inst.GetBitmap( bmp.ID );
		}

		/// <summary>
		/// Each dimension is the larger of the stored and minimum values. For example, stored 40x10
		/// with a minimum of 20x20 gives 40x20.
		/// </summary>
		private static Size SizeCheck( Size BOSize, Size minSize )
		{
			Size newSize = new Size( minSize.Width, minSize.Height );

			if( BOSize.Width > minSize.Width )
				newSize.Width = BOSize.Width;

			if( BOSize.Height > minSize.Height )
				newSize.Height = BOSize.Height;

			return newSize;
		}

		/// <summary>
		/// Returns a square whose side comes from the dimension that changed, and height wins when
		/// both changed, whichever is larger. From old 50x50, new 60x50 gives 60x60 and new 80x70
		/// gives 70x70. With no change the old width is used, so old and new 50x30 give 50x50.
		/// </summary>
		private static Size CheckNewSize( Size newSize, Size oldSize )
		{
			int LargerSize = oldSize.Width;

			if( newSize.Width != oldSize.Width )
				LargerSize = newSize.Width;
			if( newSize.Height != oldSize.Height )
				LargerSize = newSize.Height;

			newSize = new Size( LargerSize, LargerSize );

			return newSize;
		}
	}
}
