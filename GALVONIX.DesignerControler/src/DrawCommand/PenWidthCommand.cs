/*
 * Sets the pen width on all graphics of the selected items and restores each graphic's earlier
 * width on undo. The constructor records Width per item and graphic position. ItemDo calls the
 * UpdatePen overload taking an int for the whole collection, and ItemUndo writes the saved widths
 * straight onto each pen.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class PenWidthCommand : DrawCommand
    {
        protected int _NewWidth;
        protected int[][] _OldWidth;

        public PenWidthCommand(int NewWidth, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_PenWidthCommand_Name;
            Comment = ConfigStrings.DrawCommand_PenWidthCommand_Comment;

            _NewWidth = NewWidth;
            _OldWidth = new int[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldWidth[i] = new int[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    SolidPenAttribute penAttribute = Range[i].Graphic[j].Pen; 

                    if (penAttribute != null)
                    {
                        // Graphics without a pen leave 0 in their slot.
                        _OldWidth[i][j] = penAttribute.Width;
                    }


                }
            }

        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.UpdatePen(_NewWidth);

            return true;
        }

        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                SolidPenAttribute penAttribute = Item.Graphic[i].Pen; 

                // Skips graphics that have no pen now; a graphic that had none at construction but
                // has one now is set to width 0.
                if (penAttribute != null)
                {
                    penAttribute.Width = _OldWidth[Index][i];
                }
                

            }
            return true;
        }
    }
}
