// Stand-in for the studio's dialog contract of a preview panel that dialogs embed.
namespace GALVONIX.Controls.Dialogs.Interfaces
{
    public interface IPreviewPanel
    {
    }
}
