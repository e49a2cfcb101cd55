/*
 * Extends the symbol import refresh so that all dynamic types are updated after the symbols, both
 * when the command executes and when NotifyUndo runs. A derived class can clear
 * _MakeDynamicItemUpdate to skip this type update and run its own sequence. UndoExecute and
 * NotifyRedo do no work and return true.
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
    public class DynamicItemImportCommand : SymbolImportCommand
    {
        /// <summary>
        /// Set true in the constructor; PictureImportCommand clears it before calling DoExecute.
        /// </summary>
        protected bool _MakeDynamicItemUpdate;
        public DynamicItemImportCommand(NotifyCommand Notify) : base(Notify)
        {
            _MakeDynamicItemUpdate = true;
        }
        protected override bool DoExecute()
        {
            // The base runs first, so the symbols are already updated when the dynamic types
            // refresh against them.
            base.DoExecute();
            if (_MakeDynamicItemUpdate)
            {
                DynamicTypeManager.Instance.UpdateAll();
            }
            return (true);
        }
        protected override bool UndoExecute()
        {
            return (true);
        }
        public override bool NotifyUndo()
        {
            // On undo, as in DoExecute, the symbols are refreshed first so that dynamic types see
            // the symbols that the undo restored.
            base.NotifyUndo();
            if (_MakeDynamicItemUpdate)
            {
                DynamicTypeManager.Instance.UpdateAll();
            }
            return (true);
        }
        public override bool NotifyRedo()
        {
            return true;
        }
    }
}
