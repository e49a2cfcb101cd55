// Stand-in for the studio's dialogs: the colour selection dialog (placeholder until its owner writes it).
namespace GALVONIX.Controls.Dialogs.Interfaces
{
    public interface IColorSelectDialog
    {
    }
}
