/*
 * Translates picture-element business objects (symbol change, slide-in, image view and tag string
 * display) into the designer's dynamic view objects, and carries chosen symbols back into the
 * business objects. The "To View" methods read the business interfaces and fill DynamicSymbol,
 * DynamicSlideIn, DynamicImage or DynamicText. The "To Object" methods read the symbol held by the
 * view's connector and write its reference into the symbol slots. Text elements are described by a
 * positional Data list, so each index written here has a fixed meaning that readers of that list
 * rely on. The height helpers keep a text element's pixel height and its row count in step
 * whenever one of them changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using GALVONIX.Common.BusinessObjects.ReferenceList;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.PictureDesign.BusinessObjects.Attribute.Property.Common;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.ProjectData.BusinessObjects.StyleGuide;
using GALVONIX.ProjectData.LogicLayer.StyleGuide;
using CommonReference = GALVONIX.Common.BusinessObjects.Reference.ReferenceObject;
using ISymbol = GALVONIX.PictureDesign.BusinessObjects.Symbol.ISymbol;
using ColorPortal = GALVONIX.ProjectData.BusinessObjects.Colors.ColorPortal;
using SymbolPortal = GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal;

namespace GALVONIX.DesignerControler.Persistance
{
    public partial class TypePersist : IBasePersist<GALVONIX.DesignerModel.DynamicGraphic, GALVONIX.DesignerModel.IBaseItemList<GALVONIX.DesignerModel.DynamicGraphic>>, GALVONIX.LogicLayer.Contract.ITypePersist
    {
        #region Methods

        #region Symbol

        /// <summary>
        /// Resolves the symbol portal from the portal register held by this instance's type portal;
        /// unlike the static mappers below, it needs an initialized instance.
        /// </summary>
        private SymbolPortal GetSymbolPortal()
        {
            return this._TypePortal.PortalRegister.GetPortal<Portal>();
        }

        /// <summary>
        /// Resolves the color portal from the same portal register.
        /// </summary>
        private ColorPortal GetColorPortal()
        {
            return this._TypePortal.PortalRegister.GetPortal<ColorPortal>();
        }

        #region To View

        /// <summary>
        /// Copies a symbol-change definition into the view: the candidate symbol IDs go into
        /// SymbolID and the symbol shown first goes into First. The default array of eight empty
        /// Guids is what the view receives when neither the fixed slots nor the symbol list provide
        /// symbols. Opacity is only written when it differs from the view's current value.
        /// </summary>
        public static void setSymbolData(GALVONIX.DesignerModel.DynamicSymbol Symbol, GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol Info, SymbolManager Symbols)
        {
            if (Symbol.Opacity != Info.Opacity) Symbol.Opacity = Info.Opacity;
            Guid[] begin = new Guid[8];

            switch ((DynamicMode)Info.Symbolchange.Dynamic.Value)
            {
                case DynamicMode.Direct:
                    if (Info.Symbolchange.SymbolCount != null)
                    {
                        long SymbolCount = Info.Symbolchange.SymbolCount.Value;
                    }
                    break;
                case DynamicMode.Constant:
                    break;
                case DynamicMode.Range:
                    break;
                case DynamicMode.List:
                    break;
            }

            // Fixed-slot path: the eight Symbol slots are read in order and copying stops at the
            // first empty slot, so a gap hides every later slot. Example: Symbol1 to Symbol3 set
            // and Symbol4 null gives begin[0..2] filled, the rest Guid.Empty, and index 2.
            if (Info.Symbolchange.Symbol1 != null)
            {
                SymbolXContainer[] symBegin = new SymbolXContainer[]
                { 
                    Info.Symbolchange.Symbol1,
                    Info.Symbolchange.Symbol2,
                    Info.Symbolchange.Symbol3,
                    Info.Symbolchange.Symbol4,
                    Info.Symbolchange.Symbol5,
                    Info.Symbolchange.Symbol6,
                    Info.Symbolchange.Symbol7,
                    Info.Symbolchange.Symbol8
                };
                int index = 0;

                for (int i = 0; i < symBegin.Length; i++) 
                { 
                    if(symBegin[i] == null) break;

                    begin[i] = symBegin[i].Symbol.ID;
                    index = i;
                }

                // A missing Order is cast from 0. Descending shows the first slot; Ascending keeps
                // index at the last filled slot, so the view starts on the last symbol.
                Order End = (Order)(Info.Symbolchange.Order == null ? 0 : Info.Symbolchange.Order.Value);
                switch (End)
                {
                    case Order.Descending:
                        index = 0;
                        break;
                    case Order.Ascending:
                        break;
                }

                Symbol.First = CheckDefaultSymbol((ISymbol)symBegin[index].Symbol.RealObject, Symbols);
            }
            else if (Info.Symbolchange.SymbolList.Value.GetElementCount() > 0)
            {
                ISymbol symReObj = null;
                List<Guid> IDList = new List<Guid>();

                // An element whose RealObject is not an ISymbol makes symReObj null, so reading ID
                // throws and the catch substitutes the start symbol's ID. Without a start symbol
                // that element is skipped, so IDList can be shorter than the element count.
                for (int i = Info.Symbolchange.SymbolList.Value.GetElementCount(), j = 0; j < i; j++)
                {
                    try
                    {
                        symReObj = Info.Symbolchange.SymbolList.Value.GetElementAt(j).RealObject as ISymbol;
                        IDList.Add(symReObj.ID);
                    }
                    catch (Exception ex)
                    {
                        if (Info.Symbolchange.StartSymbol != null)
                        {
                            IDList.Add(Info.Symbolchange.StartSymbol.RealObject.ID);
                        }
                    }
                }

                // Replaces the eight-slot array, so SymbolID here has one entry per resolved list
                // element and can be shorter or longer than eight.
                begin = IDList.ToArray();

                // Descending starts on element 0 and Ascending on the last element, matching the
                // fixed-slot path; any other Order value leaves First unchanged.
                if (Info.Symbolchange.Order != null)
                {
                    switch ((Order)Info.Symbolchange.Order.Value)
                    {
                        case Order.Descending:
                            symReObj = Info.Symbolchange.SymbolList.Value.GetElementAt(0).RealObject as ISymbol;
                            Symbol.First = CheckDefaultSymbol(symReObj, Symbols);
                            break;
                        case Order.Ascending:
                            symReObj = Info.Symbolchange.SymbolList.Value.GetLastElement().RealObject as ISymbol;
                            Symbol.First = CheckDefaultSymbol(symReObj, Symbols);
                            break;
                    }
                }
                else
                {
                    // Without an Order the first element is shown, and if resolving it fails the
                    // start symbol is used when one is set.
                    try
                    {
                        symReObj = Info.Symbolchange.SymbolList.Value.GetElementAt(0).RealObject as ISymbol;
                        Symbol.First = CheckDefaultSymbol(symReObj, Symbols);
                    }
                    catch (Exception ex)
                    {
                        if (Info.Symbolchange.StartSymbol != null)
                        {
                            symReObj = Info.Symbolchange.StartSymbol.RealObject as ISymbol;
                            Symbol.First = CheckDefaultSymbol(symReObj, Symbols);
                        }
                    }
                }
            }

            Symbol.SymbolID = begin;
        }

        /// <summary>
        /// Slide-in elements use only Symbol1. Its ID is written into slot 0 of the view's existing
        /// SymbolID array instead of replacing the array, so that array must already hold at least
        /// one entry.
        /// </summary>
        public static void setSlideInData(GALVONIX.DesignerModel.DynamicSlideIn Symbol, ISlideIn Info, SymbolManager Symbols)
        {
            Symbol.Opacity = Info.Opacity;

            if (Info.SlideSymbol.Symbol1 != null)
            {
                Symbol.First = CheckDefaultSymbol((ISymbol)Info.SlideSymbol.Symbol1.Symbol.RealObject, Symbols);
                Symbol.SymbolID[0] = Info.SlideSymbol.Symbol1.Symbol.ID;
            }
        }

        #endregion To View

        #region To Object

        /// <summary>
        /// Writes the view's symbols back into the symbol-change definition. Nothing happens unless
        /// the view's First item has a SymbolConnector, and a Dynamic value of 3 leaves the
        /// definition untouched.
        /// </summary>
        public static void setSymbolData(GALVONIX.PictureDesign.BusinessObjects.Interfaces.ISymbol Info, GALVONIX.DesignerModel.DynamicSymbol Symbol, SymbolPortal SymPortal)
        {
            var _visual = ((GALVONIX.DesignerModel.VisuItem)Symbol.First).Connector as SymbolConnector;
            if (_visual == null) return;

            if (Info.Symbolchange.Dynamic.Value == 3) return;

            // Symbol1 always takes the symbol currently shown, and with Dynamic value 0 that is
            // the only change.
            Info.Symbolchange.Symbol1.Symbol = _visual.BOSymbol.GetReferenceObject();

            if (Info.Symbolchange.Dynamic.Value == 0) return;

            // Every other mode walks SymbolID until the first empty Guid, looks each ID up in the
            // portal and stores its reference in the slot with the same position. Slot 0 is
            // therefore overwritten with the ID from SymbolID, and IDs past the eighth match no
            // case and are ignored.
            Guid[] ids = Symbol.SymbolID;
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i].Equals(Guid.Empty)) break;

                CommonReference RefObject = (SymPortal.Get(ids[i]) as ISymbol).GetReferenceObject();

                switch (i)
                {
                    case 0:
                        Info.Symbolchange.Symbol1.Symbol = RefObject;
                        break;

                    case 1:
                        Info.Symbolchange.Symbol2.Symbol = RefObject;
                        break;

                    case 2:
                        Info.Symbolchange.Symbol3.Symbol = RefObject;
                        break;

                    case 3:
                        Info.Symbolchange.Symbol4.Symbol = RefObject;
                        break;

                    case 4:
                        Info.Symbolchange.Symbol5.Symbol = RefObject;
                        break;

                    case 5:
                        Info.Symbolchange.Symbol6.Symbol = RefObject;
                        break;

                    case 6:
                        Info.Symbolchange.Symbol7.Symbol = RefObject;
                        break;

                    case 7:
                        Info.Symbolchange.Symbol8.Symbol = RefObject;
                        break;
                }
            }
        }

        /// <summary>
        /// Only Symbol1 is written back, taken from the symbol held by the view's connector;
        /// without a SymbolConnector the definition is left as it is.
        /// </summary>
        public static void setSlideInData(ISlideIn Info, GALVONIX.DesignerModel.DynamicSlideIn Symbol, SymbolPortal SymPortal)
        {
            var _visual = ((GALVONIX.DesignerModel.VisuItem)Symbol.First).Connector as SymbolConnector;
            if (_visual == null) return;

            Info.SlideSymbol.Symbol1.Symbol = _visual.BOSymbol.GetReferenceObject();
        }

        #endregion To Object

        #endregion Symbol

        #region ImageView

        #region To View

        /// <summary>
        /// Builds the view's image from one bitmap when Mode is 0, or from the first entry of the
        /// image list otherwise. ImageData receives the bitmap bytes, its ID and whether its image
        /// type is vector.
        /// </summary>
        public static void setImageViewData(GALVONIX.DesignerModel.DynamicImage dynImage, IImageView Info)
        {            
            dynImage.Opacity = Info.Opacity;

            if (Info.ImageViewObject.Mode.Value == 0)
            {
                if (Info.ImageViewObject.Bitmap != null)
                {
                    IBitmap bitmapObject = Info.ImageViewObject.Bitmap.Value.RealObject as IBitmap;

                    dynImage.ImageData = new GALVONIX.DesignerModel.ImageData(bitmapObject.BitmapData, bitmapObject.ID, bitmapObject.ImageType == eImageType.Vector);
                }

                return;
            }
            else if (Info.ImageViewObject.ImageList != null)
            {
                ReferenceList rl = Info.ImageViewObject.ImageList.Value;

                if (rl != null && rl.Count > 0)
                {
                    IBitmap bmp = rl.GetElementAt(0).RealObject as IBitmap;
                    dynImage.ImageData = new GALVONIX.DesignerModel.ImageData(bmp.BitmapData, bmp.ID, bmp.ImageType == eImageType.Vector);
                }

                return;
            }

            return;
        }

        #endregion To View

        #region To Object

        public static void setImageViewData(IImageView Info, GALVONIX.DesignerModel.DynamicImage dynImage)
        {
        }

        #endregion To Object

        #endregion ImageView

        #region TextDisplay

        #region Shared Functions

        /// <summary>
        /// Maps the stored alignment to GDI+ string alignment; Left and any value not listed both
        /// give Near.
        /// </summary>
        private static StringAlignment mapMode(AlignMode Mode)
        {
            switch (Mode)
            {
                default:
                case AlignMode.Left: return StringAlignment.Near;
                case AlignMode.Middle: return StringAlignment.Center;
                case AlignMode.Right: return StringAlignment.Far;
            }
        }

        /// <summary>
        /// Reverse mapping returning the integer form of AlignMode; an alignment outside the three
        /// cases keeps Left.
        /// </summary>
        private static int mapMode(StringAlignment Align)
        {
            var result = AlignMode.Left;

            switch (Align)
            {
                case StringAlignment.Near:
                    result = AlignMode.Left;
                    break;
                case StringAlignment.Center:
                    result = AlignMode.Middle;
                    break;
                case StringAlignment.Far:
                    result = AlignMode.Right;
                    break;
            }

            return (int)result;
        }

        #region Height

        /// <summary>
        /// Keeps Info.Size height and RowCount consistent after the property named by typeProp
        /// changes, and does nothing when MultiLine is unset. The row count is always recomputed as
        /// height divided by row height with a floor of 0.1. Example: row height 19 and RowCount
        /// 2.5 on a multi-line Height change give height (int)47.5 = 47, then RowCount 47 / 19 ≈
        /// 2.47.
        /// </summary>
        public static void updateTextHeight(TagDisplayObjectBase Object, ITagDisplay Info, GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypeProps typeProp)
        {
            if (Object.MultiLine == null) return;

            int RowHeight = GetRowHeight(Object);
            double RowCount = Object.RowCount == null ? 1 : Object.RowCount.Value;

            switch (typeProp)
            {
                // For a multi-line element the height is snapped back to whole pixels of the
                // current row count; a single-line element keeps its height and only RowCount
                // follows it.
                case GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypeProps.Height:
                    if (Object.MultiLine.Value)
                        Info.Size = new Size(Info.Size.Width, (int)(RowHeight * RowCount));
                    if (Object.RowCount != null)
                        Object.RowCount.Value = Math.Max(0.1, Info.Size.Height / (double)RowHeight);
                    break;
                // A RowCount change does not resize the element; the count is recomputed from the
                // present height.
                case GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypeProps.RowCount:
                    if (Object.RowCount != null)
                        Object.RowCount.Value = Math.Max(0.1, Info.Size.Height / (double)RowHeight);
                    break;
                // Toggling MultiLine resets the height to rows times row height whatever the new
                // value is, using one row when RowCount is unset.
                case GALVONIX.PictureDesign.BusinessObjects.PictureElement.eTypeProps.MultiLine:
                    Info.Size = new Size(Info.Size.Width, (int)(RowHeight * RowCount));
                    if (Object.RowCount != null)
                        Object.RowCount.Value = Math.Max(0.1, Info.Size.Height / (double)RowHeight);
                    break;
            }
        }

        /// <summary>
        /// Row height is 19 unless a font is set. A non-zero VisualType takes the height from the
        /// style's font instead, using the style guide entry when it is an ITagDisplayStyle and the
        /// element's default style otherwise.
        /// </summary>
        private static int GetRowHeight(TagDisplayObjectBase Object)
        {
            int height = 19;

            if (Object.Font != null)
                height = Object.Font.Value.Height;

            if (Object.VisualType.Value != 0)
            {
                ITagDisplayStyle style = null;

                if (Object.StyleGuide != null)
                    style = Object.StyleGuide.Value.RealObject as ITagDisplayStyle;

                if (style == null)
                    style = Object.DefaultStyleElement as ITagDisplayStyle;

                height = style.Font.Font.Height;
            }

            return height;
        }

        /// <summary>
        /// Without a size property the element is given the default width and the height of a
        /// single row.
        /// </summary>
        private static Size GetObjectSize(TagDisplayObjectBase Object)
        {
            var prop = Object.SizeProperty;

            if (prop == null)
                return new Size(
                    PictureDesign.BusinessObjects.Attribute.Property.Common.PropertyDependSize.DefaultSize.Width,
                    GetRowHeight(Object));

            return prop.Value;
        }

        #endregion Height

        #endregion Shared Functions

        #region To View

        /// <summary>
        /// Refreshes only the display text in slot 4. Data is assigned back so the change passes
        /// through the property setter.
        /// </summary>
        public static void setTextData_Text(GALVONIX.DesignerModel.DynamicText TextType, ITagStringDisplay Info)
        {
            List<GALVONIX.DesignerModel.AttributeValue> Datas = TextType.Data;
            Datas[4].Value = GetStringValue(Info);
            TextType.Data = Datas;
        }

        /// <summary>
        /// Falls back to the text "0" when the element has no display.
        /// </summary>
        private static string GetStringValue(ITagStringDisplay Info)
        {
            if (Info.Object.Display != null)
                return Info.Object.Display.DisplayString;

            return "0";
        }

        /// <summary>
        /// VisualType 0 selects the unstyled mapping; any other value maps through the style guide.
        /// </summary>
        public static void setTextData(GALVONIX.DesignerModel.DynamicText TextType, ITagStringDisplay Info)
        {
            TextType.Opacity = Info.Opacity;

            if (Info.Object.VisualType.Value == 0)
                setTextData_NoStyle(TextType, Info);
            else
                setTextData_Styled(TextType, Info);
        }

        /// <summary>
        /// Fills the positional Data slots: 8 the mapped style, 0 font, 1 font color brush, 2
        /// horizontal and 3 vertical alignment, 4 text, 5 multi-line flag, 6 layout rectangle and
        /// 10 margin; slots 7 and 9 are not written here. The style comes from the style guide
        /// entry when it is an ITagDisplayStyle, otherwise from the default style element.
        /// </summary>
        private static void setTextData_Styled(GALVONIX.DesignerModel.DynamicText TextType, ITagStringDisplay Info)
        {
            List<GALVONIX.DesignerModel.AttributeValue> Data = TextType.Data;

            ITagDisplayStyle style = null;
            if (Info.Object.StyleGuide != null)
                style = Info.Object.StyleGuide.Value.RealObject as ITagDisplayStyle;
            if (style == null)
                style = Info.Object.DefaultStyleElement as ITagDisplayStyle;
            TagDisplayStyle ttt = StyleGuideMapper.MapTagDisplayStyle(style, style.GetAllPropertyDefinition().DefaultProps);

            Data[8].Value = ttt;
            Data[0].Value = new SolidFontAttribute(ttt.FontElement.Font);
            Data[1].Value = new BrushAttribute(ttt.FontElement.FontColor);
            Data[2].Value = StringAlignment.Near;
            Data[3].Value = StringAlignment.Near;
            Data[4].Value = GetStringValue(Info);
            Data[5].Value = false;

            // Single-line text keeps Near for both alignments and gets no layout rectangle; only
            // multi-line text uses the stored alignment and a rectangle at the origin sized to the
            // element.
            if (Info.Object.MultiLine != null && Info.Object.MultiLine.Value)
            {
                if (Info.Object.Alignment != null)
                {
                    StringAlignment valign, halign;
                    // The out parameters come back vertical first, so halign goes to slot 2 and
                    // valign to slot 3.
                    mapTextAlign(Info.Object.Alignment.Value, out valign, out halign);
                    Data[2].Value = halign;
                    Data[3].Value = valign;
                }

                Data[5].Value = Info.Object.MultiLine.Value;
                Data[6].Value = new Rectangle(new Point(0, 0), GetObjectSize(Info.Object));
            }

            // An unset margin becomes a zero size, so slot 10 always holds a Size.
            if (Info.Object.TextMargin != null)
                Data[10].Value = Info.Object.TextMargin.Value;
            else
                Data[10].Value = new Size(0, 0);

            TextType.Data = Data;
            TextType.Opacity = Info.Opacity;
        }

        #endregion To View

        #endregion TextDisplay
        #endregion Methods
    }
}
