using System;
using System.Runtime.InteropServices;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// Defines the operational mode of the Application.
    /// </summary>
    public enum EnumDesignMode
    {
        /// <summary>
        /// Work on the high level (Picture, Picture-Templates, Signals)
        /// </summary>
        HiLevelMode,

        /// <summary>
        /// Work on the low level (Symbols, Bitmaps, Colors, Signal-Types)
        /// </summary>
        LoLevelMode
    }

    /// <summary>
    /// Describes the Media the Drawings is drawn on.
    /// </summary>
    public enum PictureDropMode
    {
        /// <summary>
        /// Draw in a defined point on the Picture
        /// </summary>
        Point,
        /// <summary>
        /// Draw on position of Mouse-Pointer.
        /// </summary>
        Mouse,
        Delayed
    }

    /// <summary>
    /// Distinguish on which changeable part of the TextContent 
    /// the FontChange commands should act.     
    /// </summary>
    /// <remarks> 
    /// <para>
    /// This can be one of more (ORed) of the the following values:
    /// <list type="definition">
    /// <item><term>Font</term><description>Touch the FontName : Value is 0x1 0000.</description></item>
    /// <item><term>Size</term><description>Touch the FontSize : Value is 0x10 0000.</description></item>
    /// <item><term>Style</term><description>Touch the FontStyle : Value is 0x100 0000.</description></item>
    /// <item><term>FontSize</term><description>Touch FontName and FontSize : Value is Font or Size</description></item>
    /// <item><term>StyleFont</term><description>Touch FontStyle and FontName : Value is Font or Style</description></item>
    /// <item><term>StyleSize</term><description>Touch FontStyle and FontSize : Value is Size or Style</description></item>
    /// <item><term>All</term><description>Touch all three : Value is Font or Size or Style</description></item>
    /// </list>
    /// </para>
    /// </remarks>    
    public enum TextFontChanges : uint
    {
        /// <summary>
        /// These flags sit in bits 16, 20 and 24. Combined values are ORs of them, for example
        /// FontSize = 0x00010000 | 0x00100000 = 0x00110000.
        /// </summary>
        Font = 0x00010000,
        Size = 0x00100000,
        FontSize = 0x00110000,
        Style = 0x01000000,
        StyleFont = 0x01010000,
        StyleSize = 0x01100000,
        All = 0x01110000
    }

    /// <summary>
    /// Defines if the Picture/Item should be displayed or is only shown as rectangle.
    /// </summary>
    public enum PictureInDrawMode
    {
        /// <summary>
        /// Values are set explicitly, so the numbers stay fixed if members are reordered.
        /// </summary>
        Shown = 0,
        Transparent = 1,
        Hidden = 2,
        SymbolTemplate = 3,
        Clear = 4,
        DisplayAll = 5,
        Semitransparent = 6,
        PartialDraw = 7
    }

    /// <summary>
    /// represents the Windows Win32 API function for querying system metrics.
    /// </summary>
    internal static class PIWin32
    {
        /// <summary>
        /// These values are passed unchanged as the index argument of GetSystemMetrics, so they
        /// must match the Win32 index constants.
        /// </summary>
        public enum SystemMetricIndex
        {
            /// <summary>
            /// Width of the screen of the primary display monitor, in pixels.
            /// This is the same value as obtained by a call to GetDeviceCaps( hdcPrimaryMonitor, HORZRES).
            /// </summary>
            SM_CXSCREEN = 0,
            /// <summary>
            /// Height of the screen of the primary display monitor, in pixels.
            /// This is the same value as obtained by a call to GetDeviceCaps( hdcPrimaryMonitor, VERTRES).
            /// </summary>
            SM_CYSCREEN = 1,
        }
        /// <summary>
        /// Can be used to query for various display characteristics.
        /// See http://msdn.microsoft.com/library/default.asp?url=/library/en-us/sysinfo/base/getsystemmetrics.asp
        /// </summary>
        /// <param name="Index">Specifies the display characteristic. This parameter can be one of the following values. </param>
        [DllImport("User32.dll", SetLastError = false)]
        public static extern int GetSystemMetrics(SystemMetricIndex Index);
    }
}
