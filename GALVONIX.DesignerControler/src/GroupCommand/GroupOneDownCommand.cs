using System.Collections.Generic;

using GALVONIX.DesignerControler.PictureCommand;
using GALVONIX.DesignerControler.Properties;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.Group;
using GALVONIX.Common.BusinessObjects.Interfaces;

namespace GALVONIX.DesignerControler.GroupCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Moves the selected items one place down inside a group set.
    /// </summary>
    internal class GroupOneDownCommand : PictureOrderCommand
    {
        public GroupOneDownCommand(Picture usedPicture, GroupSet InReorder)
            : base(usedPicture, InReorder)
        {
        }
        /// <summary>
        /// Processes reordering group for group sets based items
        /// </summary>
        protected override bool SpecialReorder(GroupSet Use, PictureItem[] List)
        {
            return (Use.ItemListOneDown(List));
        }

        /// <summary>
        /// Processes reordering group for picture based items
        /// Not implemented
        /// </summary>
        protected override bool SpecialReorder(Picture Use, PictureItem[] List)
        {
            // Always false: for items that sit directly on a picture this command does nothing.
            return (false);
        }
    }
}
