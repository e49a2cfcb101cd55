/*
 * Moves the selected picture items to the end of the picture's item list through
 * Picture.ItemListToTop. The base class handles selection, transactions, saving and undo.
 */
using System.Collections.Generic;

namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Put an item at the and of collection
    /// </summary>
    internal class PictureToTopCommand : PictureOrderCommand
    {
        public PictureToTopCommand(GALVONIX.DesignerModel.Picture InReorder, bool inDrawMode)
            : base(InReorder, inDrawMode)
        {
        }
        protected override bool  SpecialReorder(GALVONIX.DesignerModel.Picture Use, GALVONIX.DesignerModel.PictureItem[] List)
        {
            return Use.ItemListToTop(List);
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
