/*
 * Integer cell backed by a private IValue accessor. The accessor either holds a standalone int or
 * reads and writes one integer field of a model object: picture width or height, or symbol origin,
 * item size, corner size or pen width. The cell is built with CellEditTypes.NumericInt, so
 * GALVONIXCellEd gives it the shared editable CellEditNumInt editor. Each static factory creates
 * the cell with a placeholder 0 at index 1 and then replaces the accessor, so factory-built cells
 * keep no copy and each edit reaches the model object at once.
 */
using System;

using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class DrawItemIntegerCell : ParentBaseCell
    {
        #region Constructor

        /// <summary>
        ///Constructor
        /// </summary>
        public DrawItemIntegerCell(int Default, IGTIRow parentRow, int Idx)
            : base(CellEditTypes.NumericInt, parentRow,Idx)
        {
            // Standalone storage, used when the cell is created directly rather than through a
            // factory. The given default is what Value returns until it is edited.
            _Accessor = new DefaultValue(Default);
        }
        #endregion

        #region attributes
        /// <summary>
        /// Chosen by the constructor and possibly replaced by a factory; Value delegates every get
        /// and set to it.
        /// </summary>
        private IValue _Accessor;
        #endregion

        #region Properties
        public override object Value
        {
            get
            {
                return _Accessor.Value;
            }

            set
            {
                // Convert.ToInt32 rounds fractional numbers to the nearest even integer on ties
                // (2.5 gives 2, 3.5 gives 4). It parses integer strings, turns null into 0, and
                // throws OverflowException outside the int range.
                _Accessor.Value = Convert.ToInt32(value);
            }
        }
        #endregion

        #region Adaptator interface
        private interface IValue
        {
            int Value
            {
                get;
                set;
            }
        }

        /// <summary>
        /// La valeur par défaut
        /// </summary>
        private class DefaultValue : IValue
        {
            #region Constructor
            /// <summary>
            /// Constructeur
            /// </summary>
            /// <param name="Default">Valeur par défaut</param>
            public DefaultValue(int Default)
            {
                _Value = Default;
            }
            #endregion

            #region attributes
            private int _Value;
            #endregion

            #region IValue interface

            public int Value
            {
                get
                {
                    return _Value;
                }
                set
                {
                    _Value = value;
                }
            }


            #endregion
        }

        /// <summary>
        /// La largeur d'un graphique
        /// </summary>
        private class SizeXValue : IValue
        {
            #region Constructor
            /// <summary>
            /// Holds the picture reference rather than its size, so each read sees the current
            /// size.
            /// </summary>
            public SizeXValue(IPicture Picture)
            {
                _Picture = Picture;
            }
            #endregion

            #region attributes
            private IPicture _Picture;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    // Reads the width from the picture on each call, so changes made elsewhere
                    // show up without refreshing the cell.
                    return _Picture.Size.Width;
                }
                set
                {
                    // System.Drawing.Size is a struct, so its width cannot be changed in place. A
                    // new Size is built from the new width and the height read now. Example: a
                    // 200×100 picture set to 300 becomes Size(300, 100).
                    _Picture.Size = new System.Drawing.Size(value, _Picture.Size.Height);
                }
            }
            #endregion
        }

        /// <summary>
        /// La hauteur d'un graphique
        /// </summary>
        private class SizeYValue : IValue
        {
            #region Constructor
            public SizeYValue(IPicture Picture)
            {
                _Picture = Picture;
            }
            #endregion

            #region attributes
            private IPicture _Picture;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Picture.Size.Height;
                }
                set
                {
                    // Mirror of the width setter: the current width is kept and only the height is
                    // replaced. For example, 200×100 set to 50 becomes Size(200, 50).
                    _Picture.Size = new System.Drawing.Size(_Picture.Size.Width,value);
                }
            }
            #endregion
        }

        /// <summary>
        /// L'abscisse de l'origine d'un symbole
        /// </summary>
        private class OriginXValue : IValue
        {
            #region Constructor
            public OriginXValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Symbol.Origin.X;
                }
                set
                {
                    // Point is also a struct, so the whole origin is reassigned and the Y read
                    // here is kept. Example: origin (10, 20) set to 5 gives (5, 20).
                    _Symbol.Origin = new System.Drawing.Point(value, _Symbol.Origin.Y);
                }
            }
            #endregion
        }

        /// <summary>
        /// L'ordonnée de l'origine d'un symbole
        /// </summary>
        private class OriginYValue : IValue
        {
            #region Constructor
            public OriginYValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Symbol.Origin.Y;
                }
                set
                {
                    // Keeps the current X and replaces Y; for example, (10, 20) set to 7 gives
                    // (10, 7).
                    _Symbol.Origin = new System.Drawing.Point(_Symbol.Origin.X,value);
                }
            }
            #endregion
        }

        /// <summary>
        /// La largeur d'un symbole
        /// </summary>
        private class SizeItemXValue : IValue
        {
            #region Constructor
            public SizeItemXValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Symbol.ItemSize.Width;
                }
                set
                {
                    // Rebuilds ItemSize from the new width and the existing height, as with the
                    // picture size.
                    _Symbol.ItemSize = new System.Drawing.Size(value,_Symbol.ItemSize.Height);
                }
            }
            #endregion
        }

        /// <summary>
        /// La hauteur d'un symbole
        /// </summary>
        private class SizeItemYValue : IValue
        {
            #region Constructor
            public SizeItemYValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Symbol.ItemSize.Height;
                }
                set
                {
                    // Keeps the item width and replaces only the height.
                    _Symbol.ItemSize = new System.Drawing.Size(_Symbol.ItemSize.Width,value);
                }
            }
            #endregion
        }

        /// <summary>
        /// La taille des coins d'un symbole
        /// </summary>
        private class ItemCornerSizeValue : IValue
        {
            #region Constructor
            public ItemCornerSizeValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Symbol.CornerSize;
                }
                set
                {
                    // Passed through unchecked, unlike the pen width, so any int, including zero
                    // or a negative number, reaches the symbol.
                    _Symbol.CornerSize = value;
                }
            }
            #endregion
        }

        /// <summary>
        /// L'épaisseur du trait d'un symbole
        /// </summary>
        private class ItemPenWidthValue : IValue
        {
            #region Constructor
            public ItemPenWidthValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public int Value
            {
                get
                {
                    return _Symbol.PenWidth;
                }
                set
                {
                    // Only positive widths are stored. A value of 0 or -3 is silently ignored, so
                    // the next read of Value returns the previous pen width and the cell shows the
                    // old number.
                    if (value > 0)
                    {
                        _Symbol.PenWidth = value;
                    }
                }
            }
            #endregion
        }


        #endregion

        #region methods
        public static DrawItemIntegerCell PictureSizeXCell(IPicture Picture,IGTIRow parentRow)
        {
            // The 0 default is discarded as soon as the accessor is replaced; index 1 goes to the
            // base cell, as for each factory here.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0,parentRow,1);

            Cell._Accessor = new SizeXValue(Picture);

            return Cell;
        }

        public static DrawItemIntegerCell PictureSizeYCell(IPicture Picture, IGTIRow parentRow)
        {
            // Same construction as the width factory, bound to the picture height.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new SizeYValue(Picture);

            return Cell;
        }

        public static DrawItemIntegerCell PictureItemOriginXCell(ISymbol Item, IGTIRow parentRow)
        {
            // Binds the cell to the X of the symbol origin; the factories below follow the same
            // create-then-swap pattern.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new OriginXValue(Item);

            return Cell;
        }

        public static DrawItemIntegerCell PictureItemOriginYCell(ISymbol Item, IGTIRow parentRow)
        {
            // Bound to origin Y, with the same placeholder 0 and index 1.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new OriginYValue(Item);

            return Cell;
        }

        public static DrawItemIntegerCell PictureItemSizeXCell(ISymbol Item, IGTIRow parentRow)
        {
            // Bound to the width of the symbol's ItemSize.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new SizeItemXValue(Item);

            return Cell;
        }

        public static DrawItemIntegerCell PictureItemSizeYCell(ISymbol Item, IGTIRow parentRow)
        {
            // Bound to the height of the symbol's ItemSize.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new SizeItemYValue(Item);

            return Cell;
        }

        public static DrawItemIntegerCell PictureItemCornerSizeValue(ISymbol Item, IGTIRow parentRow)
        {
            // Bound to CornerSize, which accepts any int.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new ItemCornerSizeValue(Item);

            return Cell;
        }

        public static DrawItemIntegerCell PictureItemPenWidthValue(ISymbol Item, IGTIRow parentRow)
        {
            // Bound to PenWidth, so the accessor drops non-positive edits.
            DrawItemIntegerCell Cell = new DrawItemIntegerCell(0, parentRow, 1);

            Cell._Accessor = new ItemPenWidthValue(Item);

            return Cell;
        }
        #endregion
    }
}
