/*
 * Records the brush state of every graphic element of each item in Range when the command is
 * created, so an undo can restore it after the new brush has been applied. ItemDo applies _NewInfo
 * to an item's whole graphic. ItemUndo writes the recorded values back element by element, using
 * Index to find that item's row of the record.
 */
using System;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    internal class DrawBrushCommand : DrawCommand
    {
        protected BrushInfo _NewInfo;
        /// <summary>
        /// One row per item of Range and one slot per graphic element of that item; a slot stays
        /// null where the element had no brush when the command was built.
        /// </summary>
        protected BrushInfo[][] _OldInfo;

        #region CTOR
        public DrawBrushCommand(BrushInfo NewInfo, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_DrawBrushCommand_Name;
            Comment = ConfigStrings.DrawCommand_DrawBrushCommand_Comment;
            _NewInfo = NewInfo;
            _OldInfo = new BrushInfo[Range.Length][];
            for (int i = 0; i < Range.Length; i++)
            {
                _OldInfo[i] = new BrushInfo[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    BrushAttribute B = Range[i].Graphic[j].Brush;
                    // Elements without a brush leave their slot null; ItemUndo reads a slot only
                    // when the element currently has a brush.
                    if (B != null)
                    {
                        _OldInfo[i][j] = new BrushInfo(B);
                    }
                }
            }
        }
        #endregion CTOR

        #region PROTECTED METHODS

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            // The whole graphic is updated in one call, while the undo below restores each element
            // separately.
            Item.Graphic.UpdateBrush(_NewInfo);
            return true;
        }

        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int j = 0; j < Item.Graphic.Length; j++)
            {
                BrushAttribute B = Item.Graphic[j].Brush;
                if (B != null)
                {
                    // Index selects the row recorded for this item, so it must equal the item's
                    // position in the Range passed to the constructor; only the solid style, style
                    // and texture are put back.
                    B.SolidStyle = _OldInfo[Index][j].Solid;
                    B.Style = _OldInfo[Index][j].Style;
                    B.Texture = _OldInfo[Index][j].Texture;
                }
            }
            return true;
        }
        #endregion PROTECTED METHODS
    }
}
