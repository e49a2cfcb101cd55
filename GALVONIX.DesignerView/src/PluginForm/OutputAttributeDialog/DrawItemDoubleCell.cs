/*
 * Floating-point cell whose value is routed through a private IValue accessor: either a standalone
 * double or a live scale or rotation property of a symbol. The constructor requests
 * CellEditTypes.NumericFloat, so GALVONIXCellEd attaches the shared CellEditNumFloat editor.
 * Deriving from ParentBaseCell lets other cells be registered as dependents. The static factories
 * build a cell with a placeholder default of 0 and then replace its accessor, so reads and writes
 * go straight to the symbol.
 */
using System;

using GALVONIX.Controls.Base.Cell;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.Controls.Contract.Row;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal class DrawItemDoubleCell : ParentBaseCell
    {
        
        #region Constructor
        /// <summary>
        ///Constructeur
        /// </summary>
        public DrawItemDoubleCell(double Default, IGTIRow parentRow, int Idx)
            : base(CellEditTypes.NumericFloat, parentRow, Idx)
        {
            _Accessor = new DefaultValue(Default);
        }
        #endregion

        #region attributes
        /// <summary>
        /// The constructor sets this and the factories replace it. Value never caches, so each read
        /// reflects the current state of whatever the accessor wraps.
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
                _Accessor.Value = Convert.ToDouble(value);
            }
        }
        #endregion

        #region Adaptator interface
        private interface IValue
        {
            double Value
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
            public DefaultValue(double Default)
            {
                _Value = Default;
            }
            #endregion

            #region attributes
            private double _Value;
            #endregion

            #region IValue interface

            public double Value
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
        /// L'échelle horizontale d'un symbole
        /// </summary>
        private class ScaleXValue : IValue
        {
            #region Constructor
            public ScaleXValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public double Value
            {
                get
                {
                    return _Symbol.ScalingX;

                }
                set
                {
                    // The double is narrowed to single precision before storing. For example, 1.1
                    // is stored as the nearest float and reads back as about 1.100000023841858.
                    _Symbol.ScalingX = Convert.ToSingle( value );
                }
            }
            #endregion
        }

        /// <summary>
        /// L'échelle verticale d'un symbole
        /// </summary>
        private class ScaleYValue : IValue
        {
            #region Constructor
            public ScaleYValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public double Value
            {
                get
                {
                    return _Symbol.ScalingY;
                }
                set
                {
                    // Same narrowing as the horizontal scale: digits beyond single precision are
                    // lost.
                    _Symbol.ScalingY = Convert.ToSingle(value);
                }
            }
            #endregion
        }

        /// <summary>
        /// La rotation d'un symbole
        /// </summary>
        private class RotateValue : IValue
        {
            #region Constructor
            public RotateValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public double Value
            {
                get
                {
                    return _Symbol.Rotation;
                }
                set
                {
                    // Narrowed to single precision like the scales, and passed on with no range
                    // wrapping or check.
                    _Symbol.Rotation = Convert.ToSingle(value);
                }
            }
            #endregion
        }
        #endregion

        #region methods
        public static DrawItemDoubleCell PictureItemScaleXCell(ISymbol Item, IGTIRow parentRow)
        {
            // The 0 is a throwaway default; the next statement swaps in the scale accessor so the
            // cell edits the symbol's ScalingX. Each factory here passes index 1 to the base cell.
            DrawItemDoubleCell Cell = new DrawItemDoubleCell(0, parentRow, 1);

            Cell._Accessor = new ScaleXValue(Item);

            return Cell;
        }

        public static DrawItemDoubleCell PictureItemScaleYCell(ISymbol Item, IGTIRow parentRow)
        {
            // Same pattern as the horizontal scale factory, bound to ScalingY.
            DrawItemDoubleCell Cell = new DrawItemDoubleCell(0, parentRow, 1);

            Cell._Accessor = new ScaleYValue(Item);

            return Cell;
        }

        public static DrawItemDoubleCell PictureItemRotateCell(ISymbol Item, IGTIRow parentRow)
        {
            // Same pattern, bound to the symbol's Rotation.
            DrawItemDoubleCell Cell = new DrawItemDoubleCell(0, parentRow, 1);

            Cell._Accessor = new RotateValue(Item);

            return Cell;
        }
        #endregion
    }
}
