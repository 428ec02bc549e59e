/*
 * Modal text prompt: GetTextResult builds the box, sets caption and starting text, waits on
 * ShowDialog, and reads the text back before the box is disposed.
 */
using System;
using System.Windows.Forms;

namespace FFXISwitchMon {
    /// <summary>
    /// Small modal text prompt with OK and Cancel.
    /// </summary>
    public class fInputBox : Form {
        private TextBox txtInput;
        private Button cmdOK;
        private Button cmdCancel;

        public fInputBox() {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the prompt with title as caption and text as the starting value. result holds the
        /// text as it was when the prompt closed.
        /// </summary>
        public static DialogResult GetTextResult(string title, string text, out string result) {
            using (fInputBox box = new fInputBox()) {
                box.Text = title;
                box.txtInput.Text = text;
                DialogResult dlgresult = box.ShowDialog();
                // Read before disposal; it is filled on Cancel too, so callers must check the
                // returned DialogResult.
                result = box.txtInput.Text;
                return dlgresult;
            }
        }

        private void InitializeComponent() {
            this.txtInput = new System.Windows.Forms.TextBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtInput
            // 
            this.txtInput.Location = new System.Drawing.Point(12, 12);
            this.txtInput.Name = "txtInput";
            this.txtInput.Size = new System.Drawing.Size(276, 20);
            this.txtInput.TabIndex = 0;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(132, 42);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 23);
            this.cmdOK.TabIndex = 1;
            this.cmdOK.Text = "OK";
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(213, 42);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "Cancel";
            // 
            // fInputBox
            // 
            this.AcceptButton = this.cmdOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(300, 77);
            this.Controls.Add(this.txtInput);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fInputBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
