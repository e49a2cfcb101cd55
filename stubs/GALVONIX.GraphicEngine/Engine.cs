// Stand-in for the studio's graphic engine: its drawing state and the colour, image and gradient sources it draws with.
namespace GALVONIX.GraphicEngine
{
    public class DrawingState
    {
        public static DrawingState Instance { get; } = new DrawingState();
        public bool EnableSmoothMode { get; set; }
    }
    public static class Engine
    {
        public class EngineState
        {
            internal IColorIndex Colors;
            internal IBitmapAccess Images;
            internal IGradientAccess Gradients;
        }
        public static EngineState SaveEngineState() => new EngineState { Colors = GraphicsObject.Colors, Images = BitmapItem.GlobalCache, Gradients = GraphicsObject.Gradients };
        public static void SetEngineState(IColorIndex colors, IBitmapAccess images, IGradientAccess gradients)
        {
            GraphicsObject.Colors = colors;
            BitmapItem.GlobalCache = images;
            GraphicsObject.Gradients = gradients;
        }
        public static void RestoreEngineState(EngineState state) => SetEngineState(state.Colors, state.Images, state.Gradients);
    }
}
