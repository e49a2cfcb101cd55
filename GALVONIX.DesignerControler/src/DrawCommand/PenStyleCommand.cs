/*
 * Sets the dash style of the pen on all graphics of the selected items and restores each graphic's
 * earlier dash style on undo. The constructor records Style per item and graphic position. ItemDo
 * passes the new style to UpdatePen on the graphic collection, and ItemUndo assigns the saved
 * styles directly to each pen's Style.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class PenStyleCommand : DrawCommand
    {
        protected System.Drawing.Drawing2D.DashStyle _NewStyle;
        protected System.Drawing.Drawing2D.DashStyle[][] _OldStyle;

        public PenStyleCommand(System.Drawing.Drawing2D.DashStyle NewStyle, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_PenStyleCommand_Name;
            Comment = ConfigStrings.DrawCommand_PenStyleCommand_Comment;

            _NewStyle = NewStyle;
            _OldStyle = new System.Drawing.Drawing2D.DashStyle[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldStyle[i] = new System.Drawing.Drawing2D.DashStyle[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    SolidPenAttribute penAttribute = Range[i].Graphic[j].Pen;

                    if (penAttribute != null)
                    {
                        // Without a pen the slot keeps the DashStyle default, Solid.
                        _OldStyle[i][j] = penAttribute.Style;
                    }


                }
            }

        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.UpdatePen(_NewStyle);

            return true;
        }

        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                SolidPenAttribute penAttribute = Item.Graphic[i].Pen;

                // Only graphics that currently have a pen are restored; one that gained a pen
                // after construction gets Solid from its unfilled slot.
                if (penAttribute != null)
                {
                    penAttribute.Style = _OldStyle[Index][i];
                }


            }
            return true;
        }
    }
}
