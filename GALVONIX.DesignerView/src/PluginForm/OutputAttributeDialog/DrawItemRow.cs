/*
 * Defines the grid building blocks for the output attribute dialog. Read-only tree nodes wrap a
 * picture or picture item in an attribute adapter and show its name and icon. DrawItemRow is a
 * grid row holding an ordered list of child rows and cells, and each child row can belong to only
 * one parent row. The cell editor classes pair string or numeric editors with an optional
 * configuration and a read-only flag fixed at construction, and the string editors come as shared
 * static instances.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GALVONIX.Controls.Base.Cell;
using GALVONIX.Controls.Base.Row;
using GALVONIX.Controls.Contract.Cell;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.UILogicLayer.TreeGridItems;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
    abstract class DrawItemReadonlyNode : BaseItem
    {
        /// <summary>
        /// Column indices for the name cell and the edit cell.
        /// </summary>
        public const int NameIdx = 0;
        public const int EditIdx = 1;

        public DrawItemReadonlyNode(String text)
        {
            _TreeNode = new Controls.Tree.GALVONIXNode(text);
        }

        /// <summary>
        /// Attaches the detail grid row that goes with this tree node; an earlier row is replaced
        /// without any check.
        /// </summary>
        public void SetGridRow(Controls.Contract.Row.IGTIRow row)
        {
            _DetailGridRow = row;
        }
    }

    class DrawItemPictureNode : DrawItemReadonlyNode
    {
        private IPicture _Picture;

        public DrawItemPictureNode(GALVONIX.DesignerModel.Picture Picture):base(Picture.ItemName)
        {
            // The node exposes the adapter, not the model picture.
            _Picture = PictureAttributeAdapter.Create(Picture);
        }

        public IPicture Picture { get { return _Picture; } }
    }

    class DrawItemPictureItemNode : DrawItemReadonlyNode
    {
        private ISymbol _Item;

        public DrawItemPictureItemNode(GALVONIX.DesignerModel.Picture Picture, GALVONIX.DesignerModel.PictureItem Item) :
            base(Item.ItemName)
        {
            _Item = PictureItemAttributeAdapter.Create(Item, Picture);

            // The icon is taken from the model item here; UpdateImage later reads it from the
            // adapter instead.
            _TreeNode.Icon = Item.Image;
        }

        public ISymbol Item { get { return _Item; } }

        public void UpdateImage()
        {
            _TreeNode.Icon = _Item.Image;
        }
    }

    class DrawItemRow : GALVONIXRow
    {
        #region member
        List<GALVONIX.Controls.Contract.Row.IGTIRow> _Childs;
        #endregion
        #region constructor
        public DrawItemRow()
        {
            _Childs = new List<Controls.Contract.Row.IGTIRow>();
        }
        #endregion
        #region abstract overrides
        /// <summary>
        /// Set once: assigning the same parent again is allowed, but a different parent after the
        /// first throws.
        /// </summary>
        public Controls.Contract.Row.IGTIRow Parent
        {
            set
            {
                if ((_ParentRow != null) && (value != _ParentRow))
                    throw new Exception("row parent set before");
                _ParentRow = value;
            }
        }
        #endregion
        #region method
        /// <summary>
        /// A child already owned by another row throws; adding the same child twice is ignored, so
        /// the list keeps each child once.
        /// </summary>
        public void AddRow(DrawItemRow ChildRow)
        {
            if ((ChildRow.ParentRow != this) && (ChildRow.ParentRow != null))
                throw new Exception("row parent is not this row");

            if (_Childs.Contains(ChildRow)) return;

            _Childs.Add(ChildRow);

            ChildRow.Parent = this;
        }

        public override IList<Controls.Contract.Row.IGTIRow> GetChildRows()
        {
            // Returns the live list, so changes made through it bypass the parent checks in
            // AddRow.
            return _Childs;
        }

        public void AddRow(DrawItemRow[] ChildRows)
        {
            for (int i = 0; i < ChildRows.Length; i++)
                AddRow(ChildRows[i]);
        }

        /// <summary>
        /// The cell must already report this row as its parent.
        /// </summary>
        public void AddCell(Controls.Contract.Cell.IGTICell Cell)
        {
            if (Cell.ParentRow != this)
                throw new Exception("cell parent is not this row");
            _Cells.Add(Cell);
        }
        #endregion
    }

    #region cell editors

    // Abstraction of editor support codes which go together with a gtigrid
    // in particular, it is about configration. If a configuration changes, the grid will assume the owning editor
    // changed the configuration and invokes 'Invalidate' on the grid
    // Also, the cell editors have no ability to set readonly after
    // instantiation, this is added here
    interface ICellEditorConfig : GALVONIX.Controls.Contract.Cell.IGTICellEditor
    {
        GALVONIX.Controls.Base.Cell.GALVONIXCellConfig Config { get; }
    }

    abstract class CellEdit : GALVONIX.Controls.Base.Cell.GALVONIXCellStringEditor, ICellEditorConfig
    {
        protected GALVONIX.Controls.Base.Cell.GALVONIXCellConfig _Config;

        public GALVONIXCellConfig Config { get { return _Config; } }

        // Base config with no options
        protected CellEdit()
        {
            // Every editor here starts with a null Config.
            _Config = null;
        }
    }

    class CellEditString : CellEdit
    {
        public CellEditString()
        {
        }

        /// <summary>
        /// A single editor instance shared by every cell that refers to it.
        /// </summary>
        public static CellEdit Inst = new CellEditString();
    }

    class CellEditStringReadonly : CellEdit
    {
        /// <summary>
        /// Protected constructor, so the shared Inst is the only way to obtain one.
        /// </summary>
        protected CellEditStringReadonly()
        {
            IsReadonly = true;
        }

        public static CellEdit Inst = new CellEditStringReadonly();
    }

    abstract class CellEditNum : GALVONIX.Controls.Base.Cell.GALVONIXCellNumericEditor, ICellEditorConfig
    {
        protected GALVONIX.Controls.Base.Cell.GALVONIXCellConfig _Config;

        public GALVONIXCellConfig Config { get { return _Config; } }

        // Base config with no options
        protected CellEditNum(eNumericEditorTypes Type, bool Readonly = false)
            : base(Type)
        {
            _Config = null;
            // Read-only is fixed at construction and defaults to editable.
            IsReadonly = Readonly;
        }
    }

    #endregion
}
