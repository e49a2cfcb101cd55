/*
 * Named color modes for drawing: default, style, pen, foreground, background.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolDrawing
{
    public enum ColorMode{Default, Style, Pen, ForeGround, BackGround}
}
