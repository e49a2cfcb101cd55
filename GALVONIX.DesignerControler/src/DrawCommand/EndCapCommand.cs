/*
 * Sets the end cap of the pen on all graphics of the selected items and restores each graphic's
 * earlier end cap on undo. The constructor snapshots EndCap per item and graphic position. ItemDo
 * hands the new cap to UpdateEndCap on the graphic collection, while ItemUndo writes the saved
 * caps straight onto each pen.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class EndCapCommand : DrawCommand
    {
        protected System.Drawing.Drawing2D.LineCap _NewCap;
        protected System.Drawing.Drawing2D.LineCap[][] _OldCap;

        public EndCapCommand(System.Drawing.Drawing2D.LineCap NewCap, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_EndCapCommand_Name;
            Comment = ConfigStrings.DrawCommand_EndCapCommand_Comment;

            _NewCap = NewCap;
            _OldCap = new System.Drawing.Drawing2D.LineCap[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldCap[i] = new System.Drawing.Drawing2D.LineCap[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    SolidPenAttribute penAttribute = Range[i].Graphic[j].Pen;

                    if (penAttribute != null)
                    {
                        // Graphics without a pen leave their slot at the LineCap default, Flat.
                        _OldCap[i][j] = penAttribute.EndCap;
                    }


                }
            }

        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.UpdateEndCap(_NewCap);

            return true;
        }

        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                SolidPenAttribute penAttribute = Item.Graphic[i].Pen;

                // Graphics without a pen now are skipped; one that had no pen at construction but
                // has one now receives the default Flat from its slot.
                if (penAttribute != null)
                {
                    penAttribute.EndCap = _OldCap[Index][i];
                }


            }
            return true;
        }
    }
}
