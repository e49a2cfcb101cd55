/*
 * Refreshes the symbol manager after a library import, and again when NotifyUndo runs. The
 * constructor makes this command the target of the NotifyCommand that the importer puts into the
 * undo group. DoExecute and NotifyUndo both update all symbols and then refresh them, unless a
 * subclass has cleared _MakeSymbolUpdate. UndoExecute and NotifyRedo do no work.
 */
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.DesignerControler.Properties;
using GALVONIX.Ressources;
using GALVONIX.GraphicEngine;
using GALVONIX.PictureDesign.BusinessObjects;
namespace GALVONIX.DesignerControler.LibraryCommand
{
    public class SymbolImportCommand : DesignerCommand, ICommandNotify
    {
        /// <summary>
        /// Set true in the constructor; when cleared, only UpdateAll runs and RefreshAll is
        /// skipped.
        /// </summary>
        protected bool _MakeSymbolUpdate;
        public SymbolImportCommand(NotifyCommand Notify)
        {
            // This links the notify command to this instance, so the undo group can reach
            // NotifyUndo.
            Notify.NotifyCommandTarget = this;
            _MakeSymbolUpdate = true;
        }
        protected override bool DoExecute()
        {
            // UpdateAll runs whatever the flag says; only RefreshAll depends on it.
            SymbolManager.Instance.UpdateAll();
            if (_MakeSymbolUpdate)
            {
                SymbolManager.Instance.RefreshAll();
            }
            return (true);
        }
        protected override bool UndoExecute()
        {
            return (true);
        }
        public virtual bool NotifyUndo()
        {
            SymbolManager.Instance.UpdateAll();
            if (_MakeSymbolUpdate)
            {
                SymbolManager.Instance.RefreshAll();
            }
            return (true);
        }
        public virtual bool NotifyRedo()
        {
            return true;
        }
    }
}
