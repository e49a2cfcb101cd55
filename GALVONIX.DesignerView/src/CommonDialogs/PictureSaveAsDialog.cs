/*
 * Modal dialog that asks for a new name and number while showing the old name read-only. Whenever
 * the name text or the number changes, OK is re-evaluated: it needs a non-empty name and the
 * approval of any attached NameCheck and NumberCheck handlers. Callers fill the properties, show
 * the dialog through ISaveAsDialog and read the new values back.
 */
using System;
using System.Windows.Forms;
using GALVONIX.Controls.Dialogs.Interfaces;

namespace GALVONIX.DesignerView.CommonDialogs
{
    /// <summary>
    /// The dialogue for saving under a different name.
    /// </summary>
    public class PictureSaveAsDialog
        : GALVONIX.Controls.Dialogs.GALVONIXDialogBase,
        GALVONIX.Controls.Dialogs.Interfaces.ISaveAsDialog
    {
        private System.ComponentModel.IContainer components = null;
        private Button buttonCancel;
        private Button buttonOK;
        private TextBox textBoxNewName;
        private TextBox textBoxOldName;
        private Label label1;
        private Label label3;
        private Label label2;
        private NumericUpDown numericNewNumber;

        /// <summary>
        /// Constructor
        /// </summary>
        public PictureSaveAsDialog()
        {
            this.InitializeComponent();

            // If NewNumber is assigned a value outside 0..65535, NumericUpDown throws
            // ArgumentOutOfRangeException.
            this.numericNewNumber.Minimum = 0;
            this.numericNewNumber.Maximum = ushort.MaxValue;
            this.textBoxNewName.Focus();
            this.TextBoxLimit = 32;

            // No check handler can be attached yet, so NameCheck and NumberCheck only affect OK
            // from the next text or number change.
            this.buttonOK.Enabled = (textBoxNewName.Text.Length > 0);
        }

        public int NewNumber
        {
            get
            {
                return (int)numericNewNumber.Value;
            }

            set
            {
                this.numericNewNumber.Value = value;
            }
        }

        public string NewName
        {
            get
            {
                return textBoxNewName.Text;
            }

            set
            {
                // MaxLength only limits typing, not text assigned in code, so longer values are
                // cut here. For example, a 40-character name keeps its first 32 characters.
                if (value.Length > TextBoxLimit)
                {
                    this.textBoxNewName.Text = value.Substring(0, TextBoxLimit);
                }
                else
                {
                    this.textBoxNewName.Text = value;
                }
            }
        }

        public string OldName
        {
            get
            {
                return textBoxOldName.Text;
            }

            set
            {
                this.textBoxOldName.Text = value;
            }
        }

        public int TextBoxLimit
        {
            get
            {
                return this.textBoxNewName.MaxLength;
            }

            set
            {
                this.textBoxNewName.MaxLength = value;
            }
        }

        public delegate bool CheckNewName(string Name);
        public delegate bool CheckNewNumber(int Number);

        /// <summary>
        /// With several subscribers, only the last handler's return value counts, as with any
        /// multicast delegate.
        /// </summary>
        public event CheckNewName NameCheck;
        public event CheckNewNumber NumberCheck;

        private void textBoxNewName_TextChanged(object sender, EventArgs e)
        {
            EnableOrDisableOKButton();
        }

        private void numericNewNumber_ValueChanged(object sender, EventArgs e)
        {
            EnableOrDisableOKButton();
        }

        private void EnableOrDisableOKButton()
        {
            // An empty name disables OK without calling either check. Example: with name "A" and a
            // NumberCheck that rejects 5 while the number is 5, OK stays disabled.
            this.buttonOK.Enabled = (textBoxNewName.Text.Length > 0)
                && ((NameCheck == null) ? textBoxNewName.Text.Length > 0 : NameCheck(textBoxNewName.Text))
                && ((NumberCheck == null) ? true : NumberCheck((int)numericNewNumber.Value));
        }

        /// <summary>
        /// enable or disable the number text box.
        /// </summary>
        /// <param name="enable"></param>
        public void EnableNumber(bool enable)
        {
            this.numericNewNumber.ReadOnly = (enable == false);
            this.numericNewNumber.Enabled = enable;
        }

        public bool ExitOnly
        {
            get { return false; }
        }

        /// <summary>
        /// The explicit implementation lets ISaveAsDialog callers open the dialog modally through
        /// the base class.
        /// </summary>
        DialogResult GALVONIX.Controls.Dialogs.Interfaces.ISaveAsDialog.ShowDialog()
        {
            return base.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter and Esc act as OK and Cancel through AcceptButton and CancelButton, and OK closes
        /// the dialog with DialogResult.OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PictureSaveAsDialog));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.textBoxNewName = new TextBox();
            this.textBoxOldName = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.numericNewNumber = new NumericUpDown();
            this.box_Box.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericNewNumber)).BeginInit();
            this.SuspendLayout();
            //
            // lbl_Header
            //
            resources.ApplyResources(this.lbl_Header, "lbl_Header");
            //
            // box_Box
            //
            resources.ApplyResources(this.box_Box, "box_Box");
            this.box_Box.Controls.Add(this.numericNewNumber);
            this.box_Box.Controls.Add(this.label3);
            this.box_Box.Controls.Add(this.textBoxOldName);
            this.box_Box.Controls.Add(this.buttonOK);
            this.box_Box.Controls.Add(this.textBoxNewName);
            this.box_Box.Controls.Add(this.buttonCancel);
            this.box_Box.Controls.Add(this.label1);
            this.box_Box.Controls.Add(this.label2);
            this.box_Box.Controls.SetChildIndex(this.label2, 0);
            this.box_Box.Controls.SetChildIndex(this.label1, 0);
            this.box_Box.Controls.SetChildIndex(this.buttonCancel, 0);
            this.box_Box.Controls.SetChildIndex(this.textBoxNewName, 0);
            this.box_Box.Controls.SetChildIndex(this.buttonOK, 0);
            this.box_Box.Controls.SetChildIndex(this.textBoxOldName, 0);
            this.box_Box.Controls.SetChildIndex(this.lbl_Footer, 0);
            this.box_Box.Controls.SetChildIndex(this.label3, 0);
            this.box_Box.Controls.SetChildIndex(this.numericNewNumber, 0);
            //
            // lbl_Footer
            //
            resources.ApplyResources(this.lbl_Footer, "lbl_Footer");
            this.lbl_Footer.TabStop = true;
            //
            // buttonCancel
            //
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            //
            // buttonOK
            //
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            //
            // textBoxNewName
            //
            resources.ApplyResources(this.textBoxNewName, "textBoxNewName");
            this.textBoxNewName.Name = "textBoxNewName";
            this.textBoxNewName.TextChanged += new EventHandler(this.textBoxNewName_TextChanged);
            //
            // textBoxOldName
            //
            resources.ApplyResources(this.textBoxOldName, "textBoxOldName");
            this.textBoxOldName.Name = "textBoxOldName";
            this.textBoxOldName.ReadOnly = true;
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // label2
            //
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            //
            // label3
            //
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            //
            // numericNewNumber
            //
            resources.ApplyResources(this.numericNewNumber, "numericNewNumber");
            this.numericNewNumber.Name = "numericNewNumber";
            this.numericNewNumber.ValueChanged += new EventHandler(this.numericNewNumber_ValueChanged);
            //
            // PictureSaveAsDialog
            //
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Name = "PictureSaveAsDialog";
            this.box_Box.ResumeLayout(false);
            this.box_Box.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericNewNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
