using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    /// <summary>
    /// Empty class with no members.
    /// </summary>
    public class DrawTextCommand
    {
        public DrawTextCommand()
        {
        }
    }
}
