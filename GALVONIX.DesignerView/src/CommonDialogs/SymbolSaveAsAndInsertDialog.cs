/*
 * A save-as dialog that takes a new name, shows the old name read-only, and reports whether the
 * user picked OK or save-only and whether the template box is checked. Each edit of the new name
 * re-enables OK and save-only, either by non-empty length or through the optional NameCheck
 * callback. A constructor flag can keep OK disabled for the dialog's whole life.
 */
using System;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs;
using GALVONIX.Controls.Dialogs.Interfaces;
using GALVONIX.Resources;


namespace GALVONIX.DesignerView.CommonDialogs
{
  public partial class SymbolSaveAsAndInsertDialog : GALVONIXDialogBase, ISaveAsDialog
  {
    private bool _SaveOnly;
    /// <summary>
    /// TextChanged also reads this flag, so when it is false OK stays disabled whatever name is
    /// typed.
    /// </summary>
    bool _buttonOkEnabled = true;

    #region Delegates

    public delegate bool CheckNewName(string Name);

    #endregion

    #region Overridden methods

    public SymbolSaveAsAndInsertDialog(bool buttonOkEnabled)
    {
      _buttonOkEnabled = buttonOkEnabled;
      InitializeComponent();

     

      textBoxNewName.Focus();

      // OK starts enabled only if the name box already holds text; save-only keeps its designer
      // state until the first text change.
      if (buttonOkEnabled)
      {
        buttonOK.Enabled = (textBoxNewName.Text.Length > 0);
      }
      else
      {
        buttonOK.Enabled = false;
      }

    }


     public SymbolSaveAsAndInsertDialog()
       : this(true)
     {
   

     }

    #endregion

    #region Properties

    public string NewName
    {
      get { return textBoxNewName.Text; }
      set { textBoxNewName.Text = value; }
    }

    public string OldName
    {
      get { return textBoxOldName.Text; }
      set { textBoxOldName.Text = value; }
    }

    public bool UseAsTemplate
    {
      get { return chkUseAsTemplate.Checked; }
    }

    #endregion

    public event CheckNewName NameCheck;

    private void textBoxNewName_TextChanged(object sender, EventArgs e)
    {
      if (NameCheck == null)
      {
        buttonOK.Enabled = (_buttonOkEnabled && textBoxNewName.Text.Length > 0);
        buttonSaveOnly.Enabled = (textBoxNewName.Text.Length > 0);
      }
      else
      {
        // An empty name disables both buttons without calling the checker; a non-empty one calls
        // it once for each button.
        if (textBoxNewName.Text.Length > 0)
        {
          buttonOK.Enabled = (_buttonOkEnabled && NameCheck(textBoxNewName.Text));
          buttonSaveOnly.Enabled = NameCheck(textBoxNewName.Text);
        }
        else
        {
          buttonOK.Enabled = buttonSaveOnly.Enabled = false;
        }
      }
    }

    public bool SaveOnly
    {
      get { return _SaveOnly; }
    }

    private void buttonSaveOnly_Click(object sender, EventArgs e)
    {
      // Save-only and OK both end with DialogResult.OK, so callers tell them apart through
      // SaveOnly.
      _SaveOnly = true;
      DialogResult = DialogResult.OK;
      Close();
    }

    #region ISaveAsDialog Member

    public bool ExitOnly
    {
      get { return false; }
    }

    DialogResult ISaveAsDialog.ShowDialog()
    {
      return this.ShowDialog();
    }

    #endregion
  }
}
