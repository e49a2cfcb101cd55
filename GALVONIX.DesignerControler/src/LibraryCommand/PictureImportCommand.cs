/*
 * Used when an import overwrites or reuses a picture view, so pictures, dynamic types, picture
 * content and symbols are all refreshed in a fixed order. It clears both inherited update flags
 * and runs the full sequence itself, both on execute and when NotifyUndo runs. UndoExecute and
 * NotifyRedo do no work.
 */
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.DesignerControler.Properties;
using GALVONIX.DesignerModel;
using GALVONIX.Ressources;
using GALVONIX.PictureDesign.BusinessObjects;
using GALVONIX.GraphicEngine;
namespace GALVONIX.DesignerControler.LibraryCommand
{
    public class PictureImportCommand : DynamicItemImportCommand
    {
        public PictureImportCommand(NotifyCommand Notify) : base(Notify)
        {
        }
        protected override bool DoExecute()
        {
            // Clearing both flags stops the base classes from refreshing symbols and updating
            // types; the base still runs SymbolManager.UpdateAll. The flags stay cleared, so once
            // DoExecute has run, the base calls in NotifyUndo skip the same steps.
            _MakeSymbolUpdate = _MakeDynamicItemUpdate = false;
            base.DoExecute();
            // Order: pictures, then types, then picture content, with the symbol refresh last.
            PictureManager.Instance.UpdateAll();
            DynamicTypeManager.Instance.UpdateAll();
            PictureManager.Instance.UpdateAllPictureContent();
            SymbolManager.Instance.RefreshAll();
            return (true);
        }
        protected override bool UndoExecute()
        {
            return (true);
        }
        public override bool NotifyUndo()
        {
            base.NotifyUndo();
            PictureManager.Instance.UpdateAll();
            DynamicTypeManager.Instance.UpdateAll();
            PictureManager.Instance.UpdateAllPictureContent();
            SymbolManager.Instance.RefreshAll();
            return (true);
        }
        public override bool NotifyRedo()
        {
            return true;
        }
    }
}
