// Stand-in for the studio's shared images: blank transparent placeholders in the sizes the callers need, cross cursors as cursor file bytes.
using System.Drawing;
using System.IO;
namespace GALVONIX.Ressources
{
    public static class Bitmaps
    {
        private static Bitmap New(int width, int height) => new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        private static byte[] CrossCursor()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((short)0); w.Write((short)2); w.Write((short)1);
            w.Write((byte)32); w.Write((byte)32); w.Write((short)0); w.Write((short)15); w.Write((short)16); w.Write(304); w.Write(22);
            w.Write(40); w.Write(32); w.Write(64); w.Write((short)1); w.Write((short)1); w.Write(0); w.Write(256); w.Write(0L); w.Write(2); w.Write(0);
            w.Write(0); w.Write(0x00FFFFFF);
            w.Write(new byte[128]);
            for (int y = 0; y < 32; y++)
                for (int b = 0; b < 4; b++)
                    w.Write(y == 15 ? (byte)0 : b == 1 ? (byte)0xFE : (byte)0xFF);
            return ms.ToArray();
        }
        public static Bitmap AnimationValueMax => New(16, 16); public static Bitmap AnimationValueMin => New(16, 16); public static Bitmap AnimationValueOff => New(16, 16); public static Bitmap AnimationValueOn => New(16, 16);
        public static Bitmap ArrangeBottom => New(16, 16); public static Bitmap ArrangeOneDown => New(16, 16); public static Bitmap ArrangeOneUp => New(16, 16); public static Bitmap ArrangeTop => New(16, 16);
        public static Bitmap BackColor => New(16, 16); public static Bitmap Button_aktiv => New(16, 16); public static Bitmap Button_disabled => New(16, 16); public static Bitmap Button_normal => New(16, 16);
        public static Bitmap Button_pressed => New(16, 16); public static Bitmap Copy => New(16, 16); public static Bitmap Cut => New(16, 16); public static Bitmap Delete => New(16, 16);
        public static Bitmap DrawItem_Circle => New(16, 16); public static Bitmap DrawItem_CircleArc => New(16, 16); public static Bitmap DrawItem_Cursor => New(16, 16); public static Bitmap DrawItem_Elipse => New(16, 16);
        public static Bitmap DrawItem_ElipseArc => New(16, 16); public static Bitmap DrawItem_Line => New(16, 16); public static Bitmap DrawItem_Picture => New(16, 16); public static Bitmap DrawItem_Poligon => New(16, 16);
        public static Bitmap DrawItem_RRectangle => New(16, 16); public static Bitmap DrawItem_Rectangle => New(16, 16); public static Bitmap DrawItem_Text => New(16, 16); public static Bitmap Dynamic => New(16, 16);
        public static Bitmap DynamicBlinc => New(16, 16); public static Bitmap DynamicColor => New(16, 16); public static Bitmap DynamicEmpty => New(16, 16); public static Bitmap DynamicFncIco => New(16, 16);
        public static Bitmap DynamicPosition => New(16, 16); public static Bitmap DynamicRotation => New(16, 16); public static Bitmap DynamicSize => New(16, 16); public static Bitmap DynamicSymbol => New(16, 16);
        public static Bitmap DynamicVisibility => New(16, 16); public static Bitmap FilterDelete => New(16, 16); public static Bitmap ForeColor => New(16, 16); public static Bitmap Group => New(16, 16);
        public static Bitmap Layout => New(16, 16); public static Bitmap Paste => New(16, 16); public static Bitmap PdCustomControl => New(16, 16); public static Bitmap PdDynamicBar => New(16, 16);
        public static Bitmap PdDynamicButton => New(16, 16); public static Bitmap PdDynamicCheckBox => New(16, 16); public static Bitmap PdDynamicComboBox => New(16, 16); public static Bitmap PdDynamicContainer => New(16, 16);
        public static Bitmap PdDynamicDigit => New(16, 16); public static Bitmap PdDynamicPictureArea => New(16, 16); public static Bitmap PdDynamicSlideIn => New(16, 16); public static Bitmap PdDynamicSlideSwitch => New(16, 16);
        public static Bitmap PdDynamicSlider => New(16, 16); public static Bitmap PdDynamicSymbol => New(16, 16); public static Bitmap PdDynamicTextSymbol => New(16, 16); public static Bitmap PdInput => New(16, 16);
        public static Bitmap PdSwell => New(16, 16); public static Bitmap PdSymbolStatic => New(16, 16); public static Bitmap PenColor => New(16, 16); public static Bitmap PictureBOut => New(16, 16);
        public static Bitmap PictureClose => New(16, 16); public static Bitmap PictureDelete => New(16, 16); public static Bitmap PictureInAll => New(16, 16); public static Bitmap PictureLOut => New(16, 16);
        public static Bitmap PictureNew => New(16, 16); public static Bitmap PictureOpen => New(16, 16); public static Bitmap PictureROut => New(16, 16); public static Bitmap PictureSave => New(16, 16);
        public static Bitmap PictureTOut => New(16, 16); public static Bitmap PieChart => New(16, 16); public static Bitmap Redo => New(16, 16); public static Bitmap SameHeight => New(16, 16);
        public static Bitmap SameSize => New(16, 16); public static Bitmap SameWidth => New(16, 16); public static Bitmap ScriptItem => New(16, 16); public static Bitmap Simulation => New(16, 16);
        public static Bitmap SysCtrlBarcode => New(16, 16); public static Bitmap SysCtrlChart => New(16, 16); public static Bitmap SysCtrlDataGrid => New(16, 16); public static Bitmap SysCtrlHelp => New(16, 16);
        public static Bitmap SysCtrlQRCode => New(16, 16); public static Bitmap SysCtrlReportViewer => New(16, 16); public static Bitmap Undo => New(16, 16); public static Bitmap Wizard => New(16, 16);
        public static Bitmap Zoom => New(16, 16); public static Bitmap ZoomIn => New(16, 16); public static Bitmap ZoomOut => New(16, 16); public static Bitmap bitmap => New(16, 16);
        public static Bitmap eye => New(16, 16); public static Bitmap keylock => New(16, 16); public static Bitmap page_world => New(16, 16); public static Bitmap pictur_animation_small => New(16, 16);
        public static Bitmap picture_drawing_small => New(16, 16); public static Bitmap picture_drawing_ungroup_small => New(16, 16); public static Bitmap picture_montage_small => New(16, 16); public static Bitmap treeControlIcon => New(16, 16);
        public static Bitmap picture_drawing_big => New(32, 32); public static Bitmap picture_drawing_ungroup_big => New(32, 32);
        public static Bitmap DrawItemStripe => New(16 * 32, 16); public static Bitmap DynamicStripe => New(16 * 32, 16); public static Bitmap DynamicStripeDisabled => New(16 * 32, 16); public static Bitmap PictureTypeStripe => New(16 * 32, 16);
        public static Bitmap UIImagesStripe => New(16 * 32, 16);
        public static byte[] PdCross => CrossCursor(); public static byte[] PdCrossCircle => CrossCursor(); public static byte[] PdCrossCircleArc => CrossCursor(); public static byte[] PdCrossElipse => CrossCursor();
        public static byte[] PdCrossElipseArc => CrossCursor(); public static byte[] PdCrossPicture => CrossCursor(); public static byte[] PdCrossPolyLine => CrossCursor(); public static byte[] PdCrossPolygon => CrossCursor();
        public static byte[] PdCrossRRect => CrossCursor(); public static byte[] PdCrossRect => CrossCursor(); public static byte[] PdCrossText => CrossCursor(); public static byte[] PdRotate => CrossCursor();
    }
}
