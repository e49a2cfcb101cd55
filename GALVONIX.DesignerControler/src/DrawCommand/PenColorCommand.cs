/*
 * Sets the solid pen color of all graphics in the selected items from a color ID and restores the
 * previous IDs on undo. It is also the base for the fore and back color commands. The constructor
 * fills the snapshot through the virtual GetOldColorID, so subclasses decide which color ID is
 * recorded while reusing the storage and loops.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class PenColorCommand : DrawCommand
    {
        protected Guid _NewColorID;
        protected Guid[][] _OldColorID;

        public PenColorCommand(Guid NewColorID, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_PenColorCommand_Name;
            Comment = ConfigStrings.DrawCommand_PenColorCommand_Comment;

            _NewColorID = NewColorID;
            _OldColorID = new Guid[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldColorID[i] = new Guid[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    // A virtual call inside the constructor reaches the subclass override before
                    // the subclass constructor body has run, so overrides may use only the graphic
                    // passed in.
                    _OldColorID[i][j] = GetOldColorID(Range[i].Graphic[j]);
                }
            }

        }

        protected virtual Color GetOldColor(GraphicsObject Item)
        {
            return Item.PenColorEx;
        }

        protected virtual Guid GetOldColorID(GraphicsObject Item)
        {
            if (Item.Pen != null)
            {
                return Item.Pen.ExtendedColorID;
            }
            return Guid.Empty;
        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.SolidPenColorEx(_NewColorID);

            return true;
        }


        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                Item.Graphic[i].SolidPenColorEx(_OldColorID[Index][i]);
            }
            return true;
        }

    }
}
