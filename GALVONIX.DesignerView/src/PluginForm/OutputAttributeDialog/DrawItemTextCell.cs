/*
 * Text cell that routes Value through a private IValue accessor. The accessor is a standalone
 * string by default, a keyed string inside a symbol's text graphic, or a symbol's layer name. The
 * cell is built with CellEditTypes.Text, so GALVONIXCellEd attaches the shared editable
 * CellEditString editor, and the factories then swap in the symbol-bound accessor.
 */
using System;

using GALVONIX.Controls.Contract.Row;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    internal class DrawItemTextCell : GALVONIXCellEd
    {
        #region constructor
        /// <summary>
        ///Constructor
        /// </summary>
        public DrawItemTextCell(string Default,IGTIRow parentRow,int Idx)
            : base(CellEditTypes.Text, parentRow,Idx)
        {
            _Acessor = new DefaultValue(Default);
        }
        #endregion

        #region attributes
        private IValue _Acessor;
        #endregion

        #region Methods
        /// <summary>
        /// Replaces the shared editor with a new read-only string editor owned by this cell alone;
        /// _Config keeps whatever the constructor assigned.
        /// </summary>
        private void SetReadOnly()
        {
            GALVONIX.Controls.Base.Cell.GALVONIXCellStringEditor GCell = new Controls.Base.Cell.GALVONIXCellStringEditor() { IsReadonly = true };

            _Editor = GCell;
        }

        public static DrawItemTextCell PictureItemTextCell(ISymbol Item, Guid Key, IGTIRow parentRow, int Idx)
        {
            // The empty default is discarded when the accessor is replaced. Unlike the number
            // factories, the caller chooses the index.
            DrawItemTextCell Cell = new DrawItemTextCell("", parentRow, Idx);

            Cell._Acessor = new PictureItemTextValue(Item, Key);

            return Cell;
        }

        public static DrawItemTextCell PictureItemLayerCell(ISymbol Item, IGTIRow parentRow, int Idx)
        {
            DrawItemTextCell Cell = new DrawItemTextCell("", parentRow, Idx);

            Cell._Acessor = new PictureItemLayerValue(Item);

            return Cell;
        }
        #endregion

        #region Properties
        public override object Value
        {
            get
            {
                return _Acessor.Value;
            }

            set
            {
                // Convert.ToString turns null into an empty string and formats other objects with
                // their ToString.
                _Acessor.Value = Convert.ToString(value);
            }
        }
        #endregion

        #region Adaptator interface
        private interface IValue
        {
            string Value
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
            public DefaultValue(string Default)
            {
                _Value = Default;
            }
            #endregion

            #region attributes
            private string _Value;
            #endregion

            #region IValue interface

            public string Value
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
        /// La valeur d'un item du graphique
        /// </summary>
        private class PictureItemTextValue : IValue
        {
            #region Constructor
            public PictureItemTextValue(ISymbol Symbol,Guid Key)
            {
                _Symbol = Symbol;
                _Key = Key;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            private Guid _Key;
            #endregion

            #region IValue interface
            public string Value
            {
                get
                {
                    // The symbol's Graphic must be a VisuSymbol, or the cast throws. Its first
                    // element is taken as the TextItem; if it is not one, Item is null and the
                    // indexer below throws NullReferenceException.
                    TextItem Item = ((VisuSymbol)_Symbol.Graphic)[0] as TextItem;

                    // The Guid picks which string inside the text item this cell shows.
                    return Item[_Key];
                }
                set
                {
                    TextItem Item = ((VisuSymbol)_Symbol.Graphic)[0] as TextItem;

                    Item[_Key] = value;

                    // Assigns the unchanged origin back through the Origin setter after the text
                    // changes. Since the value is the same, any effect comes only from that
                    // setter's side effects.
                    _Symbol.Origin = _Symbol.Origin;
                }
            }
            #endregion
        }

        /// <summary>
        /// The value of layer name
        /// </summary>
        private class PictureItemLayerValue : IValue
        {
            #region Constructor
            public PictureItemLayerValue(ISymbol Symbol)
            {
                _Symbol = Symbol;
            }
            #endregion

            #region attributes
            private ISymbol _Symbol;
            #endregion

            #region IValue interface
            public string Value
            {
                get
                {
                    // Layer.Instance maps the symbol's layer to its displayed name on each read.
                    return Layer.Instance.GetName(_Symbol.Layer);
                }
                // Empty setter: the cell is created editable, but typed layer names are dropped
                // and the next read shows the unchanged name.
                set
                {
                }
            }
            #endregion
        }
        #endregion
    }
}
