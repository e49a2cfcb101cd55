// Stand-in for the studio's online help: the help topic keys and the call that opens a topic.
using System.Windows.Forms;
namespace GALVONIX.Common.Utilities
{
    public static class OnlineHelp
    {
        public enum HelpEntry
        {
            General_Type_Alarm_PICTURE, General_Type_Animation_PICTURE, General_Type_Chart_PICTURE, General_Type_Cluster_PICTURE, General_Type_Command_PICTURE,
            General_Type_Constant_PICTURE, General_Type_ControlMenu_PICTURE, General_Type_Control_PICTURE, General_Type_Counter_PICTURE, General_Type_Date_PICTURE,
            General_Type_InsertedScript_PICTURE, General_Type_MenuItem_PICTURE, General_Type_Message_PICTURE, General_Type_PICTURE, General_Type_Parameter_PICTURE,
            General_Type_PictureWindow_PICTURE, General_Type_RuntimeLink_PICTURE, General_Type_ScriptPicture_PICTURE, General_Type_Scrollbar_PICTURE, General_Type_Slider_PICTURE,
            General_Type_StackingViewer_PICTURE, General_Type_Symbol_PICTURE, General_Type_Table_PICTURE, General_Type_Text_PICTURE, General_Type_Tie_PICTURE,
            General_Type_Toolltip_PICTURE, General_Type_Trend_PICTURE, General_Type_View_PICTURE, General_Type_Viewer_PICTURE, Instance_Dlg,
            View_Dlg, view_4, view_animation_4, view_draw_mode_4
        }
        public static HelpEntry? LastShown { get; private set; }
        public static void ShowHelp(IWin32Window owner, HelpEntry entry) => LastShown = entry;
    }
}
