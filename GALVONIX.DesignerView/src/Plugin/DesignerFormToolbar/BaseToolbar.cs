/*
 * Provides the shared actions of a designer form's toolbars: it focuses side panels of the form's
 * parent page, deletes pictures after the user confirms them in a checklist, and opens the type,
 * instance and metadata dialogs. Each dialog action looks up its dialog in the project's dialog
 * registry by key and returns quietly when the lookup yields nothing. The selection on the
 * assembly panel decides the target. For type and metadata, exactly one selected item targets that
 * item and any other count targets the picture. For instance editing, any selection targets the
 * selected elements. Deletion pairs a before-event and an after-event around each delete through a
 * key returned by the first.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.MetaDaten;


namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
    using Picture = GALVONIX.DesignerModel.Picture;
    /// <summary>
    /// Base class for a toolbar
    /// </summary>
    internal abstract class BaseToolbar
    {
        /// <summary>
        /// The form whose parent page, assembly panel and selection every instance method reads; it
        /// is assigned once, in the constructor.
        /// </summary>
        protected readonly DesignerForm _Form;

        public BaseToolbar(DesignerForm Form)
        {
            _Form = Form;
        }

        protected void manageLayer()
        {
            _Form.ParentPage.LayerControl.Select();
        }

        protected void manageOption()
        {
            _Form.ParentPage.OptionControl.Select();
        }

        protected void showItemExplorer()
        {
            _Form.ParentPage.SymbolControl.Select();
        }

        /// <summary>
        /// The symbol panel is focused even when NewItem is null; only a non-null item is then
        /// browsed by type.
        /// </summary>
        protected void BrowseItem(PictureItem NewItem)
        {
            showItemExplorer();
            if (NewItem != null)
            {
                _Form.ParentPage.SymbolControl.BrowseItemType(NewItem);
            }
        }

        /// <summary>
        /// Deletes the selected item
        /// </summary>
        public static void DeletePictureList(VisuItem[] Selected)
        {
            // Collects the headers that will actually be deleted; its capacity is the selection
            // size, the most it can hold.
            List<GALVONIX.DesignerModel.PictureHeader> listHeader = new List<GALVONIX.DesignerModel.PictureHeader>(Selected.Length);
            PictureManager pm = PictureManager.Instance;
            if (Selected.Length > 0)
            {
                DeleteItemDialog dlg = new DeleteItemDialog();
                // Two columns match each row: the header name goes into the row text and the
                // number into Values, which therefore holds exactly one element.
                DeleteViewColumn[] headerInfo = new DeleteViewColumn[] {
                    new DeleteViewColumn("Name", typeof(string), -1),
                    new DeleteViewColumn("Number", typeof(string), -1) };

                dlg.Header = headerInfo;

                for (int i = 0; i < Selected.Length; i++)
                {
                    // Pictures the manager does not know or that are in draw mode are left out of
                    // the checklist, so they cannot be deleted here; for example, with three
                    // selected and one in draw mode, the dialog lists two.
                    if (pm.HasPicture(Selected[i].ID) && !pm.InDrawMode(Selected[i].ID))
                    {
                        DeleteViewItem item = new DeleteViewItem();
                        GALVONIX.DesignerModel.PictureHeader header = pm.GetHeaderData(Selected[i].ID);

                        object[] values = new object[] { header.Number };

                        item.Text = header.Name;
                        item.Values = values;
                        // The header is kept in Tag so checked rows can be mapped back to pictures
                        // after the dialog closes.
                        item.Tag = header;
                        item.Icon = GALVONIX.Resources.Res.PictureImageSmall(header.PictureType);

                        dlg.AddItem(item);
                    }
                }

                DialogResult result = dlg.ShowDialog();
                // Cancel leaves before anything is deleted or any event is raised.
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                // Only rows the user left checked are deleted; unchecked rows are dropped.
                DeleteViewItem[] listToDelete = dlg.Checked;

                for (int i = 0; i < listToDelete.Length; i++)
                {
                    if (listToDelete[i].Tag is GALVONIX.DesignerModel.PictureHeader)
                    {
                        listHeader.Add((GALVONIX.DesignerModel.PictureHeader)listToDelete[i].Tag);
                    }
                }

                dlg.Dispose();
            }
            else
            {
                foreach (VisuItem visuItem in Selected)
                {
                    GALVONIX.DesignerModel.PictureHeader header = pm.GetHeaderData(visuItem.ID);
                    listHeader.Add(header);
                }
            }

            // The original cursor is kept so it can be restored before each failure message and
            // once after the loop.
            Cursor current = Cursor.Current;
            for (int i = 0; i < listHeader.Count; i++)
            {
                // Set on every pass because a failed delete restores the normal cursor, and the
                // next picture needs the wait cursor again.
                Cursor.Current = Cursors.WaitCursor;

                // The before-event runs ahead of the delete and its returned key is handed to the
                // after-event, which fires only when Delete reports success.
                string referenceKey = RaisDeletedPictureEventBefore(listHeader[i]);
                bool success = PictureManager.Instance.Delete(listHeader[i].ID);

                // Trigger event
                if (success)
                {
                    RaisDeletedPictureEventAfter(listHeader[i], referenceKey);
                }
                else
                {
                    // A failure shows a message naming the picture and the loop goes on, so one
                    // failed delete does not stop the remaining ones.
                    Cursor.Current = current;
                    string template = GALVONIX.Resources.Res.Text("DlgItemNotDeleted");
                    string message = string.Format(template, listHeader[i].Name);
                    GALVONIXMessageBox.Show(GALVONIX.Resources.Res.Text("DlgItemReferenced"),
                        message, new string[] { GALVONIX.Resources.Res.Text("DlgClose") }, GALVONIX.Resources.Res.Text("DlgInformation"));
                }
            }

            Cursor.Current = current;
        }

        /// <summary>
        /// Forwards to the static event helper on DesignerForm.
        /// </summary>
        private static string RaisDeletedPictureEventBefore(GALVONIX.DesignerModel.PictureHeader header)
        {
            return GALVONIX.DesignerView.Plugin.DesignerForm.RaisDeletedPictureEventBefore(header);
        }

        private static void RaisDeletedPictureEventAfter(GALVONIX.DesignerModel.PictureHeader picture, string key)
        {
            GALVONIX.DesignerView.Plugin.DesignerForm.RaisDeletedPictureEventAfter(picture, key);
        }
        /// <summary>
        /// Shows the type of the selected instance
        /// </summary>
        public void ShowType()
        {
            // If the single selected item is not a DynamicGraphic, the cast yields null and the
            // item path does nothing.
            if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
            {
                DynamicGraphic dynamic = _Form.AssemblyPanel.State.SelectedItems[0] as DynamicGraphic;
                ShowType(dynamic);
            }
            else
            {
                ShowPictureViewType();
            }
        }

        /// <summary>
        /// Shows the type dialog.
        /// </summary>
        /// <param name="dynamic">The dynamic.</param>
        /// <returns>true if the user has saved his modifications</returns>
        internal bool ShowClassOfType(DynamicGraphic dynamic)
        {
            // Internal entry point that exposes the private type dialog together with its result.
            return ShowType(dynamic);
        }

        private bool ShowType(DynamicGraphic dynamic)
        {
            // Stays false for a null item; once an item is present it is true unless the dialog is
            // missing or the user cancels.
            bool OK = false;

            if (dynamic != null)
            {
                OK = true;
                // The dialog edits the shared type object found by the item's TypeID, not the item
                // itself.
                DynamicGraphic type = DynamicTypeManager.Instance.GetItem(dynamic.TypeID);

                IProjectData prjData = _Form.ParentPage.Component.PrjData;

                IDynamicPictureTypeInstDialog dlg = prjData.DialogReg.GetDialogByDbKey("DynamicPictureTypeInstDialog") as IDynamicPictureTypeInstDialog;
                if (dlg == null)
                {
                    return false;
                }

                GALVONIX.DesignerControler.Persistance.TypeConnector connector = type.Connector as GALVONIX.DesignerControler.Persistance.TypeConnector;

                dlg.InitTypeValues(type, prjData);
                DialogResult result = dlg.ShowDialog(_Form);

                if (result == DialogResult.Cancel)
                {
                    OK = false;
                }

                // The attribute owner image is refreshed whatever the dialog result, whereas the
                // attribute grid is rebuilt only on OK for structure types.
                _Form.ParentPage.AttributeControl.View.UpdateAttributeOwnerImage((IAttributeOwner)connector.BOType, type.Image);

                if (result == DialogResult.OK && connector.BOType is IStructure)
                {
                    _Form.ParentPage.AttributeControl.View.UpdateAttributeGrid();
                }

                dlg.ResetWrapper();

                // The symbol list entry for the type is updated and browsed even after Cancel.
                _Form.ParentPage.SymbolControl.elementListBar.UpdateOneListViewItem(type);
                _Form.ParentPage.SymbolControl.elementListBar.BrowseItemType(type);

            }

            return OK;
        }

        /// <summary>
        /// Shows the type of the picture view.
        /// </summary>
        /// <returns>true if the user has saved his modifications</returns>
        public bool ShowPictureViewType()
        {
            bool OK = true;

            IProjectData prjData = _Form.ParentPage.Component.PrjData;
            IDynamicPictureTypeInstDialog dlg = prjData.DialogReg.GetDialogByDbKey("DynamicPictureTypeInstDialog") as IDynamicPictureTypeInstDialog;
            if (dlg == null)
            {
                return false;
            }

            // The template picture is preferred; the panel's own picture is used only when there
            // is no template.
            Picture pic = _Form.AssemblyPanel.TemplatePicture;
            if (pic == null)
            {
                pic = _Form.AssemblyPanel.Picture;
            }

            dlg.InitPictureTypeValues(pic, prjData);
            DialogResult result = dlg.ShowDialog(_Form);

            if (result == DialogResult.Cancel)
            {
                OK = false;
            }

            dlg.ResetWrapper();
            return OK;
        }

        /// <summary>
        /// Browses the type.
        /// </summary>
        public void BrowseType()
        {
            // Does nothing unless exactly one item is selected.
            if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
            {
                PictureItem dyna = _Form.AssemblyPanel.State.SelectedItems[0];
                if (dyna != null)
                {
                    _Form.ParentPage.SymbolControl.BrowseItemType(dyna);
                }
            }
        }

        /// <summary>
        /// Shows the instance of the selected element.
        /// Shows as well the type dialog if the item has no type
        /// </summary>
        public void ShowInstance()
        {
            // Any non-zero selection is edited as a set of elements; only an empty selection edits
            // the picture.
            if (_Form.AssemblyPanel.State.SelectedItemLength > 0)
            {
                ShowElementInst();
            }
            else
            {
                ShowPictureViewInst();
            }
        }

        private void ShowElementInst()
        {
            bool showAttributes = false;
            List<DynamicGraphic> SelectedDynamics = new List<DynamicGraphic>();
            // Items that are not DynamicGraphic are skipped, and a single group set among them
            // marks the attribute grid for a refresh.
            foreach (PictureItem Item in _Form.AssemblyPanel.State.SelectedItems)
            {
                DynamicGraphic dynamic = Item as DynamicGraphic;
                if (dynamic != null)
                {
                    SelectedDynamics.Add(dynamic);
                }
                if (dynamic is GALVONIX.DesignerModel.Group.GroupSet)
                {
                    showAttributes = true;
                }
            }

            // When no selected item is dynamic, no dialog is shown.
            if (SelectedDynamics.Count > 0)
            {
                IProjectData prjData = _Form.ParentPage.Component.PrjData;
                IDynamicPictureTypeInstDialog dlg = prjData.DialogReg.GetDialogByDbKey("DynamicPictureTypeInstDialog") as IDynamicPictureTypeInstDialog;
                if (dlg == null)
                {
                    return;
                }

                // The bounding rectangle of the whole selection is passed along with the elements.
                dlg.InitInstanceValues(SelectedDynamics, prjData, _Form.AssemblyPanel.State.SelectionBorderRect());
                DialogResult result = dlg.ShowDialog(_Form);
                // Both operands are booleans, so the non-short-circuit & gives the same result as
                // &&.
                if (result == DialogResult.OK & showAttributes)
                {
                    _Form.ParentPage.AttributeControl.View.UpdateAttributeGrid();
                }
                dlg.ResetWrapper();
            }
        }

        /// <summary>
        /// Shows the instance of the picture view.
        /// </summary>
        /// <returns>true if the user has saved his modifications</returns>
        public bool ShowPictureViewInst()
        {
            bool OK = true;

            IProjectData prjData = _Form.ParentPage.Component.PrjData;
            IDynamicPictureTypeInstDialog dlg = prjData.DialogReg.GetDialogByDbKey("DynamicPictureTypeInstDialog") as IDynamicPictureTypeInstDialog;
            if (dlg == null)
            {
                return false;
            }

            // Unlike the type dialog for the picture, the instance dialog always uses the panel's
            // picture and ignores any template.
            Picture pic = _Form.AssemblyPanel.Picture;
            dlg.InitPictureInstValues(pic, prjData);

            DialogResult result = dlg.ShowDialog(_Form);

            if (result == DialogResult.Cancel)
            {
                OK = false;
            }
            dlg.ResetWrapper();
            return OK;
        }

        public void ShowMetaData()
        {
            IMetaDatenOwner metaOwner = null;
            // retrieve meta data owner
            if (_Form.AssemblyPanel.State.SelectedItemLength == 1)
            {
                DynamicGraphic dynamic = _Form.AssemblyPanel.State.SelectedItems[0] as DynamicGraphic;
                if (dynamic != null)
                {
                    // The owner is the item's connected business object; if that object is not a
                    // metadata owner, the method returns without a dialog.
                    metaOwner = dynamic.Connector.ConnectedBO as IMetaDatenOwner;
                }
            }
            else
            {
                Picture view = _Form.AssemblyPanel.Picture;
                // With no single selection, the metadata of the picture's connected business
                // object is shown instead.
                metaOwner = view.Connector.ConnectedBO as IMetaDatenOwner;
            }

            if (metaOwner == null)
            {
                return;
            }

            // Show Meta Data Dialog
            IProjectData data = _Form.ParentPage.Component.PrjData;
            GALVONIX.Controls.Dialogs.Interfaces.IMetaDatenDialog dlg = data.DialogReg.GetDialogByDbKey(
                "MetaDatenDialog") as GALVONIX.Controls.Dialogs.Interfaces.IMetaDatenDialog;
            if (dlg == null)
            {
                return;
            }

            dlg.MetaDatenOwner = metaOwner;
            dlg.ShowDialog();
            // The owner is cleared after the modal dialog closes so the dialog object no longer
            // refers to it.
            dlg.MetaDatenOwner = null;
        }
    }
}
