namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
  using GALVONIX.Common.BusinessObjects.Dialog;
  using GALVONIX.Common.BusinessObjects.Interfaces;
  using GALVONIX.Common.BusinessObjects.Portal;
  using GALVONIX.Controls.Dialogs;
  using GALVONIX.Controls.Dialogs.Selection;
  using GALVONIX.DesignerControler;
  using GALVONIX.DesignerModel;
  using GALVONIX.DesignerView.CommonDialogs;
  using GALVONIX.PictureDesign.BusinessObjects.Portal;
  using GALVONIX.PictureDesign.BusinessObjects.PictureView;
  using GALVONIX.Resources;
  using GALVONIX.Ressources;
  using System;
  using System.Drawing;
  using System.Drawing.Drawing2D;
  using System.Drawing.Printing;
  using System.Windows.Forms;


  /// <summary>
  /// 
  /// This class contains all methods for handling of commands for the
  /// picture
  /// 
  /// </summary>
  internal class PictureToolbar : BaseToolbar
  {
    /// <summary>
    /// to determine the space below and above the printable area
    /// </summary>
    const int Top = 30;

    /// <summary>
    /// creats the class
    /// </summary>
    public PictureToolbar(DesignerForm Form)
      : base(Form)
    {
    }

    /// <summary>
    /// Handles the "save as" command
    /// </summary>
    public void SavePictureAs()
    {
      if (!PictureEnabled())
      {
        return;
      }

      PictureSaveAs(_Form.AssemblyPanel.Picture, _Form.ParentPage);
    }

    /// <summary>
    /// Use this routine to invoke the picture save dialog for a picture.
    /// </summary>
    /// <param name="picture"></param>
    /// <param name="page"></param>
    internal static void PictureSaveAs(Picture picture, DesignerPageBase page)
    {
      DoSavePictureAs(picture, page);
    }


    /// <summary>
    /// Use this routine to invoke the picture rename dialog for a picture.
    /// </summary>
    /// <param name="picture"></param>
    /// <param name="page"></param>
    internal static void PictureRename(Picture picture, DesignerPageBase page)
    {
      string strMessage = string.Empty;
      RenameDialog dlg = new RenameDialog();
      dlg.OldName = picture.ItemName;
      dlg.NewName = PictureManager.Instance.CreateUniqueName(picture.ItemName);

      bool repeat = true;
      while (repeat)
      {
        // The same dialog is shown again on retry, so the user's last entry is kept.
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          // An unchanged name, a name failing CheckName or one longer than 32 characters ends the
          // loop after the message; only a failed RenamePicture reopens the dialog.
          if ((dlg.NewName != dlg.OldName) &&
            PictureManager.Instance.CheckName(dlg.NewName) &&
            (dlg.NewName.Length <= 32))
          {
            // Sets the new name for the picture 
            repeat = !PictureManager.Instance.RenamePicture(picture, dlg.NewName);
            if (repeat)
            {
              PictureNotRenamed(picture);
            }
          }
          else
          {
            PictureNotRenamed(picture);
            repeat = false;
          }
        }
        else
          repeat = false;
      }
      dlg.Dispose();
    }

    private static void PictureNotRenamed(Picture picture)
    {
      string strMessage = string.Format(Res.Text("DlgItemNotRenamed"),
                                            picture.ItemName);
      GALVONIXMessageBox dlg = new GALVONIXMessageBox(Res.Text("DlgItemRenamed"),
                                          strMessage,
                                          new string[] { Res.Text("DlgClose") },
                                          null);
      dlg.Text = Res.Text("DlgInformation");
      dlg.ShowDialog();

      dlg.Dispose();

    }

    /// <summary>
    /// Handles the "save as" command for pictures and templates.
    /// </summary>
    /// <param name="pic"></param>
    private static void DoSavePictureAs(Picture pic, DesignerPageBase page)
    {
      PictureSaveAsDialog PictureSaveAsDlg = new PictureSaveAsDialog();
      string oldName = PictureSaveAsDlg.OldName = pic.ItemName;

      // Generated default names get a fresh generic name instead of a name derived from the
      // generated one.
      if (oldName.Contains("Picture_"))
      {
        PictureSaveAsDlg.NewName = PictureManager.Instance.CreateUniqueName();
      }
      else
      {
        PictureSaveAsDlg.NewName = PictureManager.Instance.CreateUniqueName(oldName);
      }

      // Templates carry no number, so 0 is proposed and the number field is disabled.
      PictureSaveAsDlg.NewNumber = pic.IsTemplatePicture ? 0 : PictureManager.Instance.CreateUniqueNumber();
      PictureSaveAsDlg.EnableNumber(!pic.IsTemplatePicture);

      // register the check event
      PictureSaveAsDlg.NameCheck += new PictureSaveAsDialog.CheckNewName(PictureManager.Instance.CheckName);

      // register the check event
      if (!pic.IsTemplatePicture)
      {
        // The number check is only registered for pictures, matching the disabled number field for
        // templates.
        PictureSaveAsDlg.NumberCheck += new PictureSaveAsDialog.CheckNewNumber(PictureManager.Instance.CheckNumber);
      }

      System.Windows.Forms.DialogResult dlgResult = PictureSaveAsDlg.ShowDialog();
      // Name and number are read before Dispose, because the dialog must not be accessed
      // afterwards.
      string saveName = PictureSaveAsDlg.NewName;
      int saveNumber = PictureSaveAsDlg.NewNumber;
      PictureSaveAsDlg.Dispose();

      if (dlgResult != DialogResult.OK)
      {
        return;
      }

      // saving template or picture
      bool SavingOk = SaveNewPicture(pic, saveName, saveNumber);

      // Notify
      if (SavingOk)
      {
        // Listeners are notified only after a successful save, and the new picture is activated
        // afterwards.
        RaisSaveAsEventAfter(pic, saveName, saveNumber);  
      }
      else
      {
        string messagText = String.Format(Res.Text("DlgItemAsNumber"), pic.ItemName, saveName, saveNumber);
        GALVONIXMessageBox saveFailedDlg = new GALVONIXMessageBox(Res.Text("DlgFailedSavePicture"), messagText, new string[] { Res.Text("DlgClose") }, null);
        saveFailedDlg.Text = Res.Text("DlgError");
        saveFailedDlg.ShowDialog();
        // On failure the new name is not activated, because no picture with that name exists.
        return;
      }

      page.ActivateFormInList(saveName);
    }

    private static void RaisSaveAsEventAfter(Picture pic, string newName, int newNumber)
    {
      DesignerForm.RaisSaveAsEventAfter(pic, newName, newNumber);
    }

    private static bool SaveNewPicture(Picture pic, string saveName, int saveNumber)
    {
      if (pic.IsTemplatePicture)
      {
        return PictureManager.Instance.SaveTemplateAs(pic, saveName);
      }
      else
      {
        return PictureManager.Instance.SaveAs(pic, saveName, saveNumber);
      }
    }

    /// <summary>
    /// Handles the "delete picture" command
    /// </summary>
    public void DeletePicture()
    {
      if (!PictureEnabled())
      {
        return;
      }

      DeletePictures(this._Form.ParentPage.Component.PrjData, this._Form.ParentPage.MainForm.Text, false);
    }

    /// <summary>
    /// Handles the "delete template" command
    /// </summary>
    public void DeleteTemplate()
    {
      if (!PictureEnabled())
      {
        return;
      }

      DeletePictures(this._Form.ParentPage.Component.PrjData, this._Form.ParentPage.MainForm.Text, true);
    }

    /// <summary>
    /// Opens the dialog and let the user select the pictures to delete
    /// </summary>
    public static void DeletePictures(IProjectData prjData, string picName, bool deleteType)
    {
      // Nothing happens when no selection dialog is registered under this key.
      ISelectionDialog dlg = prjData.DialogReg.GetDialogByDbKey("PictureSelection") as ISelectionDialog;

      if (dlg == null)
      {
        return;
      }

      // Customize the dialog
      // Set the Footer
      dlg.FooterText = Texte.PictureUI_DeletePict_Footer;
      dlg.SetMode(deleteType);

      //Ressets the data selection of the SelectionDialog
      dlg.ResetSelection();

      //Resets the data filtering of the SelectionDialog
      dlg.ResetFilter();
      Filter f = new Filter();
      f.IsMultiSelectAllowed = true;
      // allow multiple selection
      dlg.Filter = f;

      // Find the associated picture view
      PictureViewPortalBase pp = null;

      // deleteType true selects templates (type portal), false selects pictures (instance portal).
      if (deleteType)
      {
        pp = (TypePortal)prjData.PortalReg.GetPortal<TypePortal>();
      }
      else
      {
        pp = (InstancePortal)prjData.PortalReg.GetPortal<InstancePortal>();
      }

      // Add the first one
      System.Collections.Generic.List<Guid> keys = pp.GetIDs(picName);
      // The picture named by picName is preselected, if it exists; with several matches only the
      // first is used.
      if (keys.Count > 0)
      {
        dlg.Selection.RefObjects.Add((pp.Get(keys[0])).GetReferenceObject());
      }

      // Show the dialog
      DialogResult result = dlg.ShowDialog();
      if (result == DialogResult.OK)
      {
        VisuItem[] saveDeletePicturesItems = new VisuItem[dlg.Selection.RefObjects.Count];

        for (int i = 0; i < dlg.Selection.RefObjects.Count; i++)
        {
          // The cast assumes every selected reference wraps an IPictureView; any other object
          // throws here.
          IPictureView pic = (IPictureView)dlg.Selection.RefObjects[i].RealObject;
          saveDeletePicturesItems[i] = new BaseItemData(pic.Name, pic.ID);
        }

        DeletePictureList(saveDeletePicturesItems);
      }
    }

    /// <summary>
    /// Handles the "open picture" command
    /// </summary>
    public void openPictureList()
    {
      OpenPictureList(false);
    }

    /// <summary>
    /// Handles the "open template" command
    /// </summary>
    public void openTemplateList()
    {
      OpenPictureList(true);
    }

    /// <summary>
    /// Opens the dialog and let the user select the picture or template for opening
    /// </summary>
    private void OpenPictureList(bool openType)
    {
      // With no pictures in the project there is nothing to open, so the dialog is not shown.
      if (PictureManager.Instance.Count <= 0)
      {
        return;
      }

      IProjectData prjData = this._Form.ParentPage.Component.PrjData;

      ISelectionDialog dlg = prjData.DialogReg.GetDialogByDbKey("PictureSelection") as ISelectionDialog;

      if (dlg == null)
      {
        return;
      }

      // Customize the dialog
      // Set the Footer
      dlg.FooterText = Texte.PictureUI_OpenPict_Footer;
      dlg.SetMode(openType);

      //Ressets the data selection of the SelectionDialog
      dlg.ResetSelection();
      //Resets the data filtering of the SelectionDialog
      dlg.ResetFilter();

      // Find the associated picture view
      String PictureName = this._Form.ParentPage.MainForm.Text;

      PictureViewPortalBase pp = null;
      if (openType)
      {
        pp = (TypePortal)prjData.PortalReg.GetPortal<TypePortal>();
      }
      else
      {
        pp = (InstancePortal)prjData.PortalReg.GetPortal<InstancePortal>();
      }

      // Add the first one
      System.Collections.Generic.List<Guid> keys = pp.GetIDs(PictureName);
      if (keys.Count > 0)
      {
        dlg.Selection.RefObjects.Add((pp.Get(keys[0])).GetReferenceObject());
      }


      // Show the dialog
      DialogResult result = dlg.ShowDialog();
      if (result == DialogResult.OK)
      {
        // Select the new selected picture
        if (dlg.Selection.RefObjects.Count > 0)
        {
          // Only the first selection is opened, even if the dialog returns several.
          IPictureView pic = dlg.Selection.RefObjects[0].RealObject as IPictureView;

          if (pic != null)
          {
            this._Form.ParentPage.ActivateFormInList(PictureManager.Instance.GetName(pic.ID));
          }
        }
      }
    }

    /// <summary>
    /// Checks if the picture toolbar is enabled and all of the picture commands can be executed
    /// </summary>
    /// <returns></returns>
    private bool PictureEnabled()
    {
      // All picture commands are disabled with no pictures or while drawing or animating in a
      // visible assembly panel.
      if (PictureManager.Instance.Count <= 0)
      {
        return false;
      }

      if (this._Form.IsAssemblyPanelVisible)
        if (this._Form.AssemblyPanel.State.DrawMode || this._Form.AssemblyPanel.State.AnimationMode)
        {
          return false;
        }

      return true;
    }

    public bool SavePictureEnable()
    {
      return PictureEnabled();
    }

    public bool DeletePictureEnable()
    {
      return PictureEnabled();
    }

    /// <summary>
    /// Handles the "print picture" command
    /// </summary>
    public void PrintPicture()
    {
      PageSetupDialog MyPageSetupDialog = new PageSetupDialog();

      PrintDocument printDoc = new PrintDocument();
      printDoc.DocumentName = _Form.AssemblyPanel.Picture.ItemName;
      printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
      MyPageSetupDialog.Document = printDoc;

      try
      {
        if (MyPageSetupDialog.ShowDialog() == DialogResult.OK)   // Open the PageSetupDialog
        {
          printDoc.Print();
        }
      }
      catch (InvalidPrinterException)
      {
        GALVONIXMessageBox.Show(Texte.CommonError, Texte.Error_NoPrinterInstalled, Texte.Dialog_Ok);
      }
      catch (Exception)
      {
        GALVONIXMessageBox.Show(Texte.CommonError, Texte.Error_NoPrinter, Texte.Dialog_Ok);
      }
      finally
      {
        // The handler is detached and the document disposed on every path, including printer
        // errors.
        printDoc.PrintPage -= new PrintPageEventHandler(printDoc_PrintPage);
        printDoc.Dispose();
      }
    }

    /// <summary>
    /// Handles the "print preview" command
    /// </summary>
    public void PrintPreview()
    {
      PageSetupDialog MyPageSetupDialog = new PageSetupDialog();
      PrintPreviewDialog MyPrintPreview = new PrintPreviewDialog();

      PrintDocument printDoc = new PrintDocument();
      printDoc.DocumentName = _Form.AssemblyPanel.Picture.ItemName;
      printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
      MyPrintPreview.Document = printDoc;
      MyPrintPreview.Width = 500;
      MyPrintPreview.Height = 800;
      MyPageSetupDialog.Document = printDoc;

      try
      {
        if (MyPageSetupDialog.ShowDialog() == DialogResult.OK)   // Open the PageSetupDialog
        {
          MyPrintPreview.ShowDialog();
        }
      }
      catch (InvalidPrinterException)
      {
        GALVONIXMessageBox.Show(Texte.CommonError, Texte.Error_NoPrinterInstalled, Texte.Dialog_Ok);
      }
      catch (Exception)
      {
        GALVONIXMessageBox.Show(Texte.CommonError, Texte.Error_NoPrinter, Texte.Dialog_Ok);
      }
      finally
      {
        printDoc.PrintPage -= new PrintPageEventHandler(printDoc_PrintPage);
        printDoc.Dispose();
        MyPrintPreview.Dispose();
      }
    }

    /// <summary>
    /// This method will scale and center the picture for (or at least try to) for
    /// painting it into the format size
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void printDoc_PrintPage(object sender, PrintPageEventArgs e)
    {
      // Calculate the scale
      // Include space for a text row (here 30 pixel
      float scale = Math.Min((float)e.MarginBounds.Width / (float)(_Form.AssemblyPanel.Picture.Size.Width),
        (float)e.MarginBounds.Height / (float)(_Form.AssemblyPanel.Picture.Size.Height + Top));

      int top = Top;
      int left = 0;

      // Calculate the top and left to get the picture into the center
      if ((_Form.AssemblyPanel.Picture.Size.Height * scale + 30) < e.MarginBounds.Height)
      {
        // Vertical centring keeps Top of space for the text row. In the example: (1000 - 500 -
        // 30)/2 + 30 = 265.
        top = (int)((e.MarginBounds.Height - _Form.AssemblyPanel.Picture.Size.Height * scale - 30) / 2) + Top;
      }

      if ((_Form.AssemblyPanel.Picture.Size.Width * scale) < e.MarginBounds.Width)
      {
        // In the example the picture fills the width exactly, so left stays 0.
        left = (int)((e.MarginBounds.Width - _Form.AssemblyPanel.Picture.Size.Width * scale) / 2);
      }

      // Create the picture bitmap
      Bitmap visuBitmap = new Bitmap(_Form.AssemblyPanel.Picture.Size.Width, _Form.AssemblyPanel.Picture.Size.Height);

      using (Graphics gr = Graphics.FromImage(visuBitmap))
      {
        System.Drawing.Rectangle picRect = new System.Drawing.Rectangle(0, 0, _Form.AssemblyPanel.Picture.Size.Width, _Form.AssemblyPanel.Picture.Size.Height);
        PaintEventArgs pea = new PaintEventArgs(gr, picRect);
        _Form.AssemblyPanel.PrintAll(pea);
      }

      // Scale the graphics to fit the printer bounds
      e.Graphics.TranslateTransform(e.MarginBounds.Left, e.MarginBounds.Top);
      // Prepend applies the scale before the margin offset, so text coordinates below are in
      // unscaled picture units.
      e.Graphics.ScaleTransform(scale, scale, MatrixOrder.Prepend);   // Scale

      //Print some helpful text
      Font textFont = new Font("Arial", 12);
      // Widths are divided by scale so that, once scaled, the title is centred and the date ends
      // at the right margin.
      Point textposition1 = new Point((int)(e.MarginBounds.Width / (2.0 * scale)), 0);
      Point textposition2 = new Point((int)(e.MarginBounds.Width / (1.0 * scale)), 0);
      StringFormat myStringFormat = new StringFormat();
      myStringFormat.Trimming = StringTrimming.Word;
      myStringFormat.Alignment = StringAlignment.Center;
      e.Graphics.DrawString(Texte.Plugin_Picture + ": " + _Form.AssemblyPanel.Picture.ItemName,
        textFont, System.Drawing.Brushes.Black, textposition1, myStringFormat);
      myStringFormat.Alignment = StringAlignment.Far;
      e.Graphics.DrawString(DateTime.Now.ToShortDateString(),
        textFont, System.Drawing.Brushes.Black, textposition2, myStringFormat);

      // Translate a normal point to a scaled point
      e.Graphics.TranslateTransform(left, top, MatrixOrder.Append);   // Move the picture into the center
      e.Graphics.DrawImage(visuBitmap, new Point(0, 0));    // Print the picture
    }

    /// <summary>
    /// Checks if the picture can be printed
    /// </summary>
    /// <returns></returns>
    public bool PrintPictureEnable()
    {
      if (PictureManager.Instance.Count <= 0)
      {
        return false;
      }

      // Unlike the other commands, printing stays enabled in animation mode.
      if (this._Form.IsAssemblyPanelVisible)
        if (this._Form.AssemblyPanel.State.DrawMode)
        {
          return false;
        }

      return true;
    }

    /// <summary>
    /// Checks if the picture can be opened with the script editor
    /// </summary>
    /// <returns></returns>
    public bool OpenScriptEnabled()
    {
      if (PictureManager.Instance.Count <= 0)
      {
        return false;
      }

      // Scripts are not offered for templates or system pictures, nor while drawing.
      if (this._Form.IsAssemblyPanelVisible)
        if (this._Form.AssemblyPanel.State.DrawMode ||
          this._Form.AssemblyPanel.Picture.IsTemplatePicture ||
          this._Form.AssemblyPanel.Picture.IsSystemPicture)
        {
          return false;
        }

      return true;
    }
  }
}
