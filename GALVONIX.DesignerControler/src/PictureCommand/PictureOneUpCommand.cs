/*
 * Moves the selected picture items one step up in the picture's item list through
 * Picture.ItemListOneUp. The base class handles selection, transactions, saving and undo.
 */
using System.Collections.Generic;

namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// One up item command
    /// </summary>
    internal class PictureOneUpCommand : PictureOrderCommand
    {
        public PictureOneUpCommand(GALVONIX.DesignerModel.Picture InReorder, bool inDrawMode)
            : base(InReorder, inDrawMode)
        {
        }
        protected override bool  SpecialReorder(GALVONIX.DesignerModel.Picture Use, GALVONIX.DesignerModel.PictureItem[] List)
        {
            return Use.ItemListOneUp(List);
        }

        /// <summary>
        /// Leaves the group unchanged and returns false, which SetOrder passes back as the command
        /// result.
        /// </summary>
        protected override bool  SpecialReorder(GALVONIX.DesignerModel.Group.GroupSet Use, GALVONIX.DesignerModel.PictureItem[] List)
        {
            return false;
        }
    }
}
