/*
 * Variant of the pen-color command for the foreground. The base constructor snapshots the brush's
 * extended color ID through the overridden GetOldColorID, ItemDo applies ForeColorEx with the new
 * ID to the whole graphic collection, and ItemUndo reapplies each graphic's saved ID.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class ForeColorCommand : PenColorCommand
    {
        public ForeColorCommand(Guid NewColorID, PictureItem[] Range, Picture Draw)
            : base(NewColorID, Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_ForeColorCommand_Name;
            Comment = ConfigStrings.DrawCommand_ForeColorCommand_Comment;
        }

        protected override Color GetOldColor(GraphicsObject Item)
        {
            return Item.ForegroundColorEx;
        }

        /// <summary>
        /// Called from the base constructor, before this class's constructor body runs; without a
        /// brush it yields Guid.Empty, which undo passes back to ForeColorEx.
        /// </summary>
        protected override Guid GetOldColorID(GraphicsObject Item)
        {
            if (Item.Brush != null)
            {
                return Item.Brush.ExtendedColorID;
            }
            return Guid.Empty;
        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.ForeColorEx(_NewColorID);
            return true;
        }


        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                Item.Graphic[i].ForeColorEx(_OldColorID[Index][i]);
            }
            return true;
        }

    }
}
