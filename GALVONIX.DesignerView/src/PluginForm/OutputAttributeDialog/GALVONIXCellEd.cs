/*
 * Picks the editor for each cell from its CellEditTypes flags. The type bits select a factory from
 * a static table, and the Readonly bit decides between the editable and the read-only shared
 * instance. Cells of the same type and mode receive the same editor object, so any state on an
 * editor is shared across them.
 */
using System.Collections.Generic;

using GALVONIX.Controls.Base.Cell;
using GALVONIX.Controls.Contract.Row;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    internal abstract class GALVONIXCellEd : GALVONIXCell
    {
        #region Constructor
        public GALVONIXCellEd(CellEditTypes Edit, IGTIRow parentRow, int Idx)
            : base(parentRow, Idx)
        {

            // The lookup key is Edit masked by TypeMask, while the Readonly bit is tested
            // separately. A type with no table entry leaves the base class's editor untouched.
            if (_CellEditList.ContainsKey(Edit & CellEditTypes.TypeMask))
            {
                ICellEditorConfig NewEditor = _CellEditList[Edit & CellEditTypes.TypeMask]((Edit & CellEditTypes.Readonly) != 0);
                
                // A null result, which the Image factory always returns, keeps the base editor and
                // config.
                if(NewEditor != null)
                {
                    _Editor = NewEditor;
                    // Config comes from the chosen editor; a colour editor's Config returns a
                    // field its constructor sets to null.
                    _Config = NewEditor.Config;
                }
            }
        }

        /// <summary>
        /// The static constructor runs once before first use, so the table is filled before any
        /// cell is built; Add would throw on a duplicate key.
        /// </summary>
        static GALVONIXCellEd()
        {
            _CellEditList = new Dictionary<CellEditTypes, GetCellConfig>();

            _CellEditList.Add(CellEditTypes.Image, CellEditImage);
            _CellEditList.Add(CellEditTypes.NumericFloat, CellEditNumericFloat);
            _CellEditList.Add(CellEditTypes.NumericInt,CellEditNumericInt);
            _CellEditList.Add(CellEditTypes.Text, CellEditText);
            _CellEditList.Add(CellEditTypes.Color, CellEditColor);
        }
        #endregion

        #region delegate
        private delegate ICellEditorConfig GetCellConfig(bool Readonly);
        #endregion

        #region Config
        private static ICellEditorConfig CellEditText(bool Readonly)
        {
            ICellEditorConfig Res = null;

            if (!Readonly)
            {
                Res = CellEditString.Inst;
            }
            else
            {
                Res = CellEditStringReadonly.Inst;
            }
            return Res;
        }

        private static ICellEditorConfig CellEditNumericInt(bool Readonly)
        {
            ICellEditorConfig Res = null;

            if (!Readonly)
            {
                Res = CellEditNumInt.Inst;
            }
            else
            {
                Res = CellEditNumIntReadonly.Inst;
            }
            return Res;
        }

        private static ICellEditorConfig CellEditNumericFloat(bool Readonly)
        {
            ICellEditorConfig Res = null;

            if (!Readonly)
            {
                Res = CellEditNumFloat.Inst;
            }
            else
            {
                Res = CellEditNumFloatReadonly.Inst;
            }
            return Res;
        }
        
        private static ICellEditorConfig CellEditImage(bool Readonly)
        {
            ICellEditorConfig Res = null;

            return Res;
        }

        private static ICellEditorConfig CellEditColor(bool Readonly)
        {
            ICellEditorConfig Res = null;

            if (!Readonly)
            {
                Res = CellColorEditor.Inst;
            }
            else
            {
                Res = CellColorEditorReadonly.Inst;
            }
            return Res;
        }
        #endregion

        #region attributes
        private static Dictionary<CellEditTypes,GetCellConfig> _CellEditList;
        #endregion
    }
}
