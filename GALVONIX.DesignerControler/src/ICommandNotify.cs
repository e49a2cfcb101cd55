/*
 * Undo and redo notification callbacks, each returning a bool result.
 */
namespace GALVONIX.DesignerControler
{
    interface ICommandNotify
    {
        bool NotifyUndo();
        bool NotifyRedo();
    }
}
