// Stand-in for the studio's picture model: a bare named item (name and ID only) that stands for a picture in lists.
using System;
namespace GALVONIX.DesignerModel
{
    public class BaseItemData : VisuItem
    {
        public BaseItemData(string Name, Guid ID) : base(Name, ID)
        {
        }
    }
}
