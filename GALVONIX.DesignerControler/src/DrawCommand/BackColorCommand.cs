/*
 * Reuses the pen-color command's snapshot and undo machinery for the background color. The base
 * constructor records each graphic's old color ID through the overridden GetOldColorID, so the
 * brush's extended back color is captured instead of the pen color, and do and undo call
 * BackColorEx.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class BackColorCommand : PenColorCommand
    {
        public BackColorCommand(Guid NewColorID, PictureItem[] Range, Picture Draw)
            : base(NewColorID, Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_BackColorCommand_Name;
            Comment = ConfigStrings.DrawCommand_BackColorCommand_Comment;
        }

        protected override Color GetOldColor(GraphicsObject Item)
        {
            return Item.BackgroundColorEx;
        }

        /// <summary>
        /// Runs from the base constructor before this class's constructor body, so it may rely only
        /// on the graphic passed in; a graphic without a brush yields Guid.Empty, which undo later
        /// passes to BackColorEx.
        /// </summary>
        protected override Guid GetOldColorID(GraphicsObject Item)
        {
            if (Item.Brush != null)
            {
                return Item.Brush.ExtendedBackColorID;
            }
            return Guid.Empty;
        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            Item.Graphic.BackColorEx(_NewColorID);
            return true;
        }


        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                Item.Graphic[i].BackColorEx(_OldColorID[Index][i]);
            }
            return true;
        }

    }
}
