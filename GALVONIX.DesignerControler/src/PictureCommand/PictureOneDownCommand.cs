/*
 * Moves the selected picture items one step down in the picture's item list through
 * Picture.ItemListOneDown. The base class handles selection, transactions, saving and undo.
 */
using System.Collections.Generic;

namespace GALVONIX.DesignerControler.PictureCommand
{
    /// <summary>
    /// Move item of one down
    /// </summary>
    internal class PictureOneDownCommand : PictureOrderCommand
    {
        public PictureOneDownCommand(GALVONIX.DesignerModel.Picture InReorder, bool inDrawMode)
            : base(InReorder, inDrawMode)
        {
        }
        protected override bool  SpecialReorder(GALVONIX.DesignerModel.Picture Use, GALVONIX.DesignerModel.PictureItem[] List)
        {
            return Use.ItemListOneDown(List);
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
