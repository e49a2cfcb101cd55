/*
 * Places one or more bitmaps chosen from a project dialog at the clicked point. Once a point
 * exists, RefreshPrimitive opens the bitmap selection dialog; each chosen bitmap becomes a
 * BitmapItem, offset diagonally from the previous one, and the state exits. Paint draws the
 * pending items, and ValidItem wraps each in its own symbol so CreateSymbol makes one symbol per
 * image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.Controls.Dialogs.Selection;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerView.AssemblyControls.AssemblyState;
using ADD = GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using GALVONIX.Resources;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;
using GALVONIX.DesignerView.Plugin;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    /// <summary>
    /// Creates and Edits BitmapItem
    /// </summary>
    internal class DrawImageState : DrawPrimitiveState
    {
        /// <summary>
        /// Bitmaps placed so far; Paint draws them and ValidItem turns them into symbols.
        /// </summary>
        private List<BitmapItem> _Items;
        /// <summary>
        /// Set once an item has been created, so later refreshes only repaint.
        /// </summary>
        private bool _firstset;
        /// <summary>
        /// Set when the dialog returned OK.
        /// </summary>
        private bool _CommonGet;
        /// <summary>
        /// Set when the selection is empty or draw mode has ended; RefreshPrimitive then does
        /// nothing and ValidItem returns null.
        /// </summary>
        private bool _abort;

        internal DrawImageState(PictureAssemblyPanel Panel)
            :
            base(Panel, Res.SmallCursor(Res.Cursors.CrossPicture))
        {
            _Items = new List<BitmapItem>();
        }

        /// <summary>
        /// Nothing is built up front; items are created from the dialog selection.
        /// </summary>
        protected override void createVisuSymbol()
        {
        }

        /// <summary>
        /// Returns Guid.Empty when the panel is not on a DesignerForm, no dialog is registered or
        /// the dialog is not confirmed. Image IDs already used by the picture's items are handed to
        /// the dialog before it is shown and cleared afterwards. On OK an item is created for each
        /// selected object and the last ID is returned, which stays Guid.Empty if nothing was
        /// selected.
        /// </summary>
        private Guid SelectBitmap()
        {
            DesignerForm currentForm = (_Current.FindForm() as DesignerForm);
            if (currentForm == null)
                return Guid.Empty;
            IProjectData projData = currentForm.ParentPage.Component.PrjData;

            IBitampSelectionViewDialog dlg = (IBitampSelectionViewDialog)projData.DialogReg.GetDialogByDbKey("BitmapSelection");
            if (dlg == null) return Guid.Empty;
            dlg.ResetSelection();
            dlg.SetOKButton(true);
            List<Guid> aAlreadyInUseIDs = new List<Guid>();
            for (int i = 0; i < _Current.Picture.Items.Length; i++)
                aAlreadyInUseIDs.AddRange(_Current.Picture.Items[i].Graphic.GetImageID());
            dlg.SetBitmapIDsOfDrawMode(aAlreadyInUseIDs);
            DialogResult result = dlg.ShowDialog();
            dlg.ResetBitmapIDsOfDrawMode();
            if (result == DialogResult.OK)
            {
                Guid ReturnValue = Guid.Empty;
                for (int i = 0; i < dlg.Selection.RefObjects.Count; i++)
                {
                    ReturnValue = dlg.Selection.RefObjects[i].ID;
                    CreateImageItem(ReturnValue, i);
                }
                _CommonGet = true;
                return ReturnValue;
            }
            return Guid.Empty;
        }
        private Guid CreateImageItem(Guid id, int index)
        {
            // Each item goes at _LastPoint, which then moves by 8 on each axis: three images from
            // (100, 100) land at (100, 100), (108, 108) and (116, 116).
            _Items.Add(new BitmapItem(id, _LastPoint));
            _LastPoint.Offset(new Point(8, 8));
            _Current.PictureBox.Invalidate(_Items[index].Border);
            _firstset = true;
            return id;
        }
        protected override void RefreshPrimitive()
        {
            if (_abort)
                return;
            // With items already present, or no point yet, only the first item's area is
            // repainted.
            if (_firstset || _LastPoint.IsEmpty)
            {
                if (_firstset && _Items.Count > 0)
                    _Current.PictureBox.Invalidate(_Items[0].Border);
                return;
            }
            Guid id = SelectBitmap();

            // An empty selection or draw mode switched off marks the state as aborted before
            // exiting.
            if (id == Guid.Empty || _Current.State.DrawMode == false)
            {
                _abort = true;
                ExitState();
            }

            ExitState();
        }
        /// <summary>
        /// Clicks add no points and item attributes are not edited; placement comes only from the
        /// dialog.
        /// </summary>
        protected override void NewPoint(Point NewPoint)
        {
        }

        protected override void SetItemAttributes() { }
        protected override void PictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (_Items != null)
            {
                for (int i = 0; i < _Items.Count; i++)
                    _Items[i].Draw(e.Graphics);
            }
        }

        protected override VisuSymbolEx[] ValidItem()
        {
            if (_abort)
                return null;
            if (_Items != null && _Items.Count > 0)
            {
                List<VisuSymbolEx> ListData = new List<VisuSymbolEx>();
                for (int i = 0; i < _Items.Count; i++)
                {
                    VisuSymbolEx sym = new VisuSymbolEx();
                    sym.Add(_Items[i]);
                    ListData.Add(sym);
                }
                return ListData.ToArray();
            }
            else
                return null;
        }

        public override void DrawPrimitive(DrawPrimitives Primitive)
        {
            if (this.Primitive == Primitive)
            {
                return;
            }
            // When leaving for another primitive with items created but no confirmed selection,
            // their images are deleted from the image cache.
            if (_firstset && !_CommonGet && _Items != null)
            {
                for (int i = 0; i < _Items.Count; i++)
                {
                    ADD.ImageCache.Inst.DeleteImage(_Items[i].ID);
                }
            }
            base.DrawPrimitive(Primitive);
        }
        /// <summary>
        /// Info property
        /// </summary>
        public override string Info { get { return "Draw_ImageStr"; } }
        /// <summary>
        /// Icon property
        /// </summary>
        public override Image Icon { get { return DrawingIcons.Instance.Image; } }
        /// <summary>
        /// StateType property
        /// </summary>
        public override AssemblyStates StateType { get { return AssemblyStates.DrawImage; } }
    }
}
