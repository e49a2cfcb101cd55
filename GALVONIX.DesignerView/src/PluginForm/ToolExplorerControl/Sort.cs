/*
 * Orders list view rows by the position of each row's Type image in a supplied image list, so that
 * rows group in that list's order.
 */
namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl {
   using System.Collections;
   using System.Collections.Generic;
   using System.Drawing;
   using System;

   using Infragistics.Win.UltraWinListView;

   [Serializable]
   public class Sort : IComparer {
      // Needed to compare the symbol filenames right
      [NonSerialized]
      private List<Image> _CompareList = new List<Image>();

      public Sort(List<Image> imgs) {
         _CompareList = imgs;
      }

      public int Compare(Object o1, Object o2) {
         UltraListViewItem ulv1 = (UltraListViewItem)o1;
         UltraListViewItem ulv2 = (UltraListViewItem)o2;

         // Reads the image stored by SetListViewItem under the "Type" sub-item key.
         Image i1 = ulv1.SubItems["Type"].Appearance.Image as Image;
         Image i2 = ulv2.SubItems["Type"].Appearance.Image as Image;

         int result = 0;
         // When either row has no image, the rows compare as equal.
         if (i1 != null && i2 != null) {
            // An image missing from the list gets index -1, so such rows sort before all listed
            // images.
            int ind1 = _CompareList.IndexOf(i1);
            int ind2 = _CompareList.IndexOf(i2);

            if (ind1 > ind2) {
               result = 1;
            }
            else if (ind1 < ind2) {
               result = -1;
            }
            else {
               result = 0;
            }
         }

         return result;
      }
   }
}
