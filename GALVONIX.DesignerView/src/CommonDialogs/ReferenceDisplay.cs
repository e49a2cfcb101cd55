/*
 * User control that shows a read-only reference count and, when possible, a source-reference list.
 * Init builds a RefObjDisplayController, hands it to the embedded SourceReferenceControl when the
 * first attribute owner is referenceable, and shows the controller's count. Selections from the
 * inner control are re-raised as OnReferenceSelected. UnInit must follow Init to unhook the
 * handler and release the controller.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.Common.BusinessObjects.Reference.Displayer;
using GALVONIX.Controls.Dialogs.ReferenceDialog;
using GALVONIX.PictureDesign.BusinessObjects.Attribute;

namespace GALVONIX.DesignerView.CommonDialogs
{
   public class ReferenceDisplay : UserControl
   {
      private RefObjDisplayController _RefObjDispCtrl;
      /// <summary>
      /// Records whether Init hooked the source control, so UnInit only unhooks what was hooked.
      /// </summary>
      private bool _SourceReferenceControlInit;

      private System.ComponentModel.IContainer components = null;
      private Infragistics.Win.Misc.UltraLabel _ReferenceCountText;
      private Infragistics.Win.UltraWinEditors.UltraNumericEditor _ReferenceCountValue;
      private SourceReferenceControl _SourceReferenceControl;

      public ReferenceDisplay()
      {
         this.InitializeComponent();
      }

      public int ReferenceCount
      {
         get
         {
            return (int)this._ReferenceCountValue.Value;
         }
      }

      #region Methods

      internal void Init(IProjectData projectData, List<IAttributeOwner> typeAttributeOwner)
      {
         _RefObjDispCtrl = new RefObjDisplayController();
         _RefObjDispCtrl.Init(projectData);

         // Only the first owner is used, and an empty list makes the List indexer throw
         // ArgumentOutOfRangeException.
         var referencable = typeAttributeOwner[0] as GALVONIX.Common.BusinessObjects.Interfaces.IReferenceable;
         if (referencable != null)
         {
            this._SourceReferenceControl.Init(_RefObjDispCtrl, referencable);
            this._SourceReferenceControl.OnReferenceSelected += new SourceReferenceControl.RefObjSelectedEventHandler(_SourceReferenceControl_OnReferenceSelected);
            this._SourceReferenceControlInit = true;
         }

         // The count is shown even when the source control was left uninitialized.
         this._ReferenceCountValue.Value = this._RefObjDispCtrl.ReferenceCount;
      }

      internal void UnInit()
      {
         if (this._SourceReferenceControlInit == true)
         {
            // A new delegate over the same method and target compares equal to the earlier one, so
            // this removes the earlier subscription.
            this._SourceReferenceControl.OnReferenceSelected -= new SourceReferenceControl.RefObjSelectedEventHandler(_SourceReferenceControl_OnReferenceSelected);
            this._SourceReferenceControl.UnInit();
            this._SourceReferenceControlInit = false;
         }

         this._RefObjDispCtrl.UnInit();
         // Init must run before each UnInit, because the controller is null afterwards.
         this._RefObjDispCtrl = null;
      }

      #endregion

      #region Events

      public event SourceReferenceControl.RefObjSelectedEventHandler OnReferenceSelected;

      /// <summary>
      /// Forwards the selection outward and does nothing when there are no subscribers.
      /// </summary>
      private void _SourceReferenceControl_OnReferenceSelected(IRefObjDisplay selectedReference)
      {
         if (OnReferenceSelected != null)
         {
            this.OnReferenceSelected(selectedReference);
         }
      }

      #endregion

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReferenceDisplay));
         Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
         this._SourceReferenceControl = new SourceReferenceControl();
         this._ReferenceCountText = new Infragistics.Win.Misc.UltraLabel();
         this._ReferenceCountValue = new Infragistics.Win.UltraWinEditors.UltraNumericEditor();
         ((System.ComponentModel.ISupportInitialize)(this._ReferenceCountValue)).BeginInit();
         this.SuspendLayout();
         //
         // _SourceReferenceControl
         //
         resources.ApplyResources(this._SourceReferenceControl, "_SourceReferenceControl");
         this._SourceReferenceControl.Name = "_SourceReferenceControl";
         //
         // _ReferenceCountText
         //
         resources.ApplyResources(this._ReferenceCountText, "_ReferenceCountText");
         this._ReferenceCountText.Name = "_ReferenceCountText";
         //
         // _ReferenceCountValue
         //
         resources.ApplyResources(this._ReferenceCountValue, "_ReferenceCountValue");
         appearance1.BackColor = Color.White;
         appearance1.BackColor2 = Color.White;
         appearance1.BackColorDisabled = Color.White;
         appearance1.BackColorDisabled2 = Color.White;
         appearance1.BorderColor = Color.Transparent;
         appearance1.BorderColor2 = Color.Transparent;
         appearance1.BorderColor3DBase = Color.Transparent;
         resources.ApplyResources(appearance1, "appearance1");
         this._ReferenceCountValue.Appearance = appearance1;
         this._ReferenceCountValue.BackColor = Color.White;
         this._ReferenceCountValue.Name = "_ReferenceCountValue";
         this._ReferenceCountValue.ReadOnly = true;
         //
         // ReferenceDisplay
         //
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = AutoScaleMode.Inherit;
         this.Controls.Add(this._ReferenceCountValue);
         this.Controls.Add(this._ReferenceCountText);
         this.Controls.Add(this._SourceReferenceControl);
         this.Name = "ReferenceDisplay";
         ((System.ComponentModel.ISupportInitialize)(this._ReferenceCountValue)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
