/* GTIDOC
 * This class completes the ElementListbar functionality but is gathered in static functions.
 * 
**********************************************************************************************/
using GALVONIX.DesignerControler;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.DynControl;
using GALVONIX.DesignerView.AssemblyControls;
using GALVONIX.DesignerView.CommonDialogs;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.DesignerView.Properties;
using GALVONIX.Controls.Dialogs;
using GALVONIX.GraphicEngine;
using GALVONIX.Resources;
using System;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinListView;
using System.Collections.Generic;

namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl
{
   /// <summary>
   /// Static helpers shared by the toolbox list bars: column setup, row filling, selection lookup,
   /// timer-based drag start, and delete and rename through a generic item manager.
   /// </summary>
   internal class ListBarCommon {
      public const string SizeKey = "Size";
      public const string NameKey = "Name";
      public const string TypeKey = "Type";
      /// <summary>
      /// These keys name the sub-item columns built by SetListViewHeader and are read by
      /// SetListViewItem, so every row needs all of these columns. Sort reads the literal "Type",
      /// which must stay equal to TypeKey.
      /// </summary>
      public const string RefCountKey = "RefCount";
      /// <summary>
      /// Shared by all list bars. MouseDown sets it, and it is cleared by MouseUp and when a drag
      /// actually starts.
      /// </summary>
      public static bool IsMouseDownPressed;       // source for drag

      // -------------------------------------------
      // Display settings for listview depending on
      // symbols or graphics
      // -------------------------------------------
      public static void SetListViewHeader(UltraListView listView, List<Image> imageList) {
         UltraListViewMainColumn nameColumn = listView.MainColumn;
         nameColumn.Text = GALVONIX.DesignerView.Properties.Resources.Name;
         nameColumn.Key = NameKey;
         nameColumn.Width = 150;
         nameColumn.VisiblePositionInDetailsView = 0;

         // Existing sub-item columns are removed first, so calling this again rebuilds exactly
         // Type, RefCount and Size in that order instead of adding duplicates.
         listView.SubItemColumns.Clear();

         UltraListViewSubItemColumn typeColumn = listView.SubItemColumns.Add(TypeKey);
         typeColumn.Text = GALVONIX.DesignerView.Properties.Resources.Type;
         typeColumn.Width = 30;
         typeColumn.VisiblePositionInDetailsView = 1;
         // The Type column sorts by each image's position in imageList rather than by value, so
         // the order of that list sets the group order.
         typeColumn.SortComparer = new Sort(imageList);

         UltraListViewSubItemColumn refCol = listView.SubItemColumns.Add(RefCountKey);
         refCol.Text = GALVONIX.Ressources.Texte.Toolbox_Header_Reference;
         refCol.Width = 30;
         refCol.VisiblePositionInDetailsView = 2;

         UltraListViewSubItemColumn sizeColumn = listView.SubItemColumns.Add(SizeKey);
         sizeColumn.Text = GALVONIX.DesignerView.Properties.Resources.SizeStr;
         sizeColumn.Width = 70;
         sizeColumn.VisiblePositionInDetailsView = 3;
      }

      public static void SetListViewItem(PictureItem type, UltraListViewItem item, bool isUpdate, Image img, int refCount) {
         item.Value = type.ItemName;
         // Requires the columns from SetListViewHeader to exist already; otherwise the sub-item
         // key lookups have nothing to match.
         item.SubItems[RefCountKey].Value = refCount;

         // Dynamic controls report their own ItemSize, while other items use the graphic's border
         // size; a 120 by 40 border shows as "120 x 40".
         Size s = (type is DynControlBase) ? type.ItemSize : type.Graphic.Border.Size;
         item.SubItems[SizeKey].Value = string.Format("{0} x {1}", s.Width, s.Height);

         item.Appearance.Image = type.Image;

         if (img != null) {
            item.SubItems[TypeKey].Appearance.Image = img;
         }

         // The cast to DynamicGraphic assumes that every item with IsDynamic set is a
         // DynamicGraphic. The row's ListViewHelperItem, if one is present, gets its condition
         // refreshed here.
         if (type.IsDynamic) {
            item.SubItems[TypeKey].Tag = ((DynamicGraphic)type).DynType;

            ListViewHelperItem li = item.Tag as ListViewHelperItem;
            if (li != null) {
               li.DynCondition = DynamicTypeManager.GetDynCondition(type);
            }
         }
      }

      // -------------------------------------------
      // Returns the selected item managers guid
      // -------------------------------------------
      public static bool GetSelection<T>(UltraListViewItem listViewItem, IBaseManager<T> Manager, ref Guid id) {
         // The list item's Key must be a Guid string, or the Guid constructor throws. The id is
         // written even when the method returns false.
         id = new Guid(listViewItem.Key);
         // The result depends on the displayed name being known to the manager, not on the Guid.
         return Manager.HasItemWithName(listViewItem.Text);
      }

      public static bool ScrollSelection<T>(object sender, IBaseManager<T> Manager, ref Guid Selected) where T : PictureItem {
         UltraListView listView = sender as UltraListView;

         if (listView != null && listView.SelectedItems.Count > 0) {
            // Returns true only when there is a selection whose name the manager knows. In that
            // case the first selected row is activated and scrolled into view.
            if (GetSelection(listView.SelectedItems[0], Manager, ref Selected)) {
               if (listView.SelectedItems.Count > 0) {
                  listView.SelectedItems[0].Activate();
                  // scroll the selection to visibility
                  listView.SelectedItems[0].BringIntoView();
                  return true;
               }
            }
         }
         return false;
      }

      // ---------------------------------------------
      // Constant for Drag Timer
      // ---------------------------------------------
      private const int DragTime = 200;
      /// <summary>
      /// The timer is returned stopped. MouseDown starts it, and the Tick handler is expected to
      /// call DragElementListBarItem once the button has been held for the interval.
      /// </summary>
      public static System.Windows.Forms.Timer CreateDragTimer(EventHandler Handler) {
         System.Windows.Forms.Timer DragTimer = new System.Windows.Forms.Timer();
         DragTimer.Interval = DragTime; // 200mSec
         DragTimer.Tick += Handler;
         return DragTimer;
      }


      // ---------------------------------------------
      // To show an item during drag operation
      // ---------------------------------------------
      private static Size movingSize(Size SymbolSize) {
         // Scales the size so that its longer side equals VisuItem.ImageSize while keeping the
         // aspect ratio; with an ImageSize of 32, a 200 by 100 border becomes 32 by 16.
         int MaxSize = Math.Max(SymbolSize.Width, SymbolSize.Height);
         float ratio = (float)DesignerModel.VisuItem.ImageSize / (float)MaxSize;
         return new Size((int)(SymbolSize.Width * ratio), (int)(SymbolSize.Height * ratio));
      }

      // -------------------------------------------
      // Starts the drag and drop operation
      // -------------------------------------------
      public static void DragElementListBarItem(PictureItem Selected, PictureAssemblyPanel Panel, System.Windows.Forms.Timer DragTimer, bool isLibraryItem) {
         // Requires the selected item's graphic to be a VisuSymbol, since the cast throws
         // otherwise. The preview opens at the current cursor position.
         MovingPanel.Inst.Open(Cursor.Position,
                               movingSize(Selected.Graphic.Border.Size),
                               ((VisuSymbol)Selected.Graphic).GetPath(),
                               Selected,
                               Panel);
         // Stopping the timer and clearing the flag makes a single held press start only one drag.
         DragTimer.Stop();
         IsMouseDownPressed = false;
         MovingPanel.Inst.LibraryItem = isLibraryItem;
      }

      // -------------------------------------------
      // Stops the drag and drop operation
      // -------------------------------------------
      public static void MouseUp(System.Windows.Forms.Timer DragTimer) {
         // A release before the 200 ms interval ends stops the timer, so a plain click never turns
         // into a drag.
         DragTimer.Stop();
         IsMouseDownPressed = false;
      }

      public static void MouseDown(UltraListView listView, MouseEventArgs e, System.Windows.Forms.Timer DragTimer, Guid Selected) {
         if ((e.Button & MouseButtons.Left) == MouseButtons.Left) {  // needed to be shure there is only a left drag and drop
            // The flag is set for any left press, even when the conditions below keep the timer
            // from starting.
            IsMouseDownPressed = true;

            if (Guid.Empty != Selected &&
                PictureManager.Instance.HasActivePicture &&
                    // Assure that the item under the mouse in the listview is really selected
                listView.ItemFromPoint(new Point(e.X, e.Y)) != null) {
               // The timer starts only when an item is selected, a picture is active to drop onto,
               // and the press landed on a row.
               DragTimer.Start();
            }
         }
      }

      // -------------------------------------------
      // Handles the DeleteToolStripMenu Action
      // -------------------------------------------
      public static bool deleteToolStripMenuItem_Click<T>(List<Guid> Selected, IBaseManager<T> Manager, ref bool showMessage, bool singleElementDelete) where T : PictureItem {
         bool ret = false;
         Cursor cur = Cursor.Current;
         // A single delete offers only OK. A batch delete adds a second button whose choice turns
         // off further failure messages.
         string[] buttons = new string[] { GALVONIX.Ressources.Texte.Dialog_Ok };

         if (!singleElementDelete) {
            buttons = new string[] { GALVONIX.Ressources.Texte.Dialog_Ok, GALVONIX.Ressources.Texte.DlgDeletePictureItem_NoMessageAgain };
         }

         for (int i = 0; i < Selected.Count; ++i) {
            if (Selected[i] != Guid.Empty) {
               // The item is read before the delete attempt so that its name is still available
               // for the failure message.
               T item = Manager.GetItem(Selected[i]);
               bool deleted = Manager.DeleteItem(Selected[i]);

               if (showMessage && !deleted) {
                  // display message about deletion failure
                  string message = string.Format(Resources.Res.Text("DlgItemNotDeleted"), item.ItemName);
                  GALVONIX.Controls.Dialogs.GALVONIXMessageBox msg = new GALVONIX.Controls.Dialogs.GALVONIXMessageBox(Resources.Res.Text("DlgItemReferenced"), message, buttons); ;
                  msg.ShowDialog();
                  Cursor.Current = cur;
                  // Only the first button (OK) keeps messages on, and showMessage is passed by
                  // ref, so the caller keeps this choice.
                  showMessage = msg.Result == 0;
                  if (singleElementDelete) {
                     // exit the loop
                     return false;
                  }
               } else if (deleted) {
                  // The result is true when at least one item was deleted. Empty Guids are
                  // skipped, and later failures do not reset it.
                  ret = true;
               }
            }
         }

         return ret;
      }

      // -------------------------------------------
      // Handles the RenameToolStrip Action
      // -------------------------------------------
      public static bool renameToolStripMenuItem_Click<T>(ref Guid Selected, IBaseManager<T> Manager) where T : PictureItem {
         RenameDialog rd = new RenameDialog();
         string name = Manager.GetItem(Selected).ItemName;
         rd.OldName = name;
         // The dialog opens with a unique name that the manager builds from the current one, so
         // accepting it unchanged avoids a name clash.
         rd.NewName = Manager.CreateUniqueName(name);

         if (rd.ShowDialog() == DialogResult.OK) {
            // Returns true only when the dialog is confirmed and the manager accepts the new name.
            // A refusal shows an information box and returns false.
            if (!Manager.RenameItem(Selected, rd.NewName)) {
               // display message about renaming failure
               string message = string.Format(Resources.Res.Text("DlgItemNotRenamed"), name);
               GALVONIX.Controls.Dialogs.GALVONIXMessageBox msg = new GALVONIX.Controls.Dialogs.GALVONIXMessageBox(Resources.Res.Text("DlgItemRenamed"), message, new string[] { Resources.Res.Text("DlgClose") });
               msg.Text = Resources.Res.Text("DlgInformation");
               msg.ShowDialog();
               return false;
            }
            return true;
         }
         return false;
      }

      public static bool EnableDeleteOnItem<T>(Guid Selected, IBaseManager<T> Manager) where T : PictureItem {
         // Delete is offered only for a non-empty id that the manager can still resolve to an
         // item.
         return ((Guid.Empty != Selected) && (Manager.GetItem(Selected) != null));
      }
   }
}
