/*
 * Sets one corner size on every graphic of the selected items and restores each graphic's own
 * previous size on undo. The constructor snapshots CornerSize per graphic into a jagged array
 * indexed by item position and graphic position, matching the Index that DrawCommand passes to
 * ItemDo and ItemUndo.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class CornerSizeCommand : DrawCommand
    {
        protected int _NewWidth;
        protected int[][] _OldWidth;

        public CornerSizeCommand(int NewWidth, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_CornerSizeCommand_Name;
            Comment = ConfigStrings.DrawCommand_CornerSizeCommand_Comment;

            _NewWidth = NewWidth;
            _OldWidth = new int[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldWidth[i] = new int[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    _OldWidth[i][j] = Range[i].Graphic[j].CornerSize;
                }
            }

        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.CornerSize = _NewWidth;
            return true;
        }


        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                // Relies on the item having the same number of graphics as at construction, since
                // the snapshot row was sized then.
                Item.Graphic[i].CornerSize = _OldWidth[Index][i];
            }
            return true;
        }

    }
}
