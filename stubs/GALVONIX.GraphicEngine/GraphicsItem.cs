// Stand-in for the studio's graphic engine: the drawn item base that holds the engine's colour and gradient sources.
using System;
namespace GALVONIX.GraphicEngine
{
    [Serializable]
    public abstract class GraphicsItem : GraphicsObject
    {
    }
}
