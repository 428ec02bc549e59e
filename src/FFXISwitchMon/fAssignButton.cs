/*
 * Shows a modal prompt naming one pad and closes it with OK as soon as that pad reports a button
 * press, keeping the pressed id for the caller. The press handler is attached in the constructor
 * and detached when the form closes, so after OK or Cancel the pad no longer calls into the form.
 */
using System;
using System.Windows.Forms;
using Joy;

namespace FFXISwitchMon {
    /// <summary>
    /// Small modal dialog that waits for the next button pressed on one pad.
    /// </summary>
    public class fAssignButton : Form {
        private Label lblPrompt;
        private Button cmdCancel;

        private Joystick m_joy;
        /// <summary>
        /// Stays -1 until a press arrives, so the caller gets -1 on Cancel.
        /// </summary>
        private int m_button = -1;

        public fAssignButton(Joystick joystick) {
            InitializeComponent();
            m_joy = joystick;
            lblPrompt.Text = "Press a button on " + joystick.Name + "...";
            m_joy.ButtonPressDown += new ButtonPressCallback(this.m_joy_ButtonPressDown);
            this.FormClosed += new FormClosedEventHandler(this.fAssignButton_FormClosed);
        }

        /// <summary>
        /// OK with the zero-based id of the pressed button, or Cancel from the Cancel button.
        /// </summary>
        public static DialogResult GetButton(IWin32Window owner, Joystick joystick, out int button) {
            using (fAssignButton dlg = new fAssignButton(joystick)) {
                DialogResult dlgresult = dlg.ShowDialog(owner);
                button = dlg.m_button;
                return dlgresult;
            }
        }

        private void m_joy_ButtonPressDown(Joystick Joystick, int ID) {
            m_button = ID;
            // Setting DialogResult on a modal form closes it and ends ShowDialog.
            this.DialogResult = DialogResult.OK;
        }

        private void fAssignButton_FormClosed(object sender, FormClosedEventArgs e) {
            // A new delegate removes the old one because delegates compare equal by target and
            // method.
            m_joy.ButtonPressDown -= new ButtonPressCallback(this.m_joy_ButtonPressDown);
        }

        private void InitializeComponent() {
            this.lblPrompt = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.Location = new System.Drawing.Point(12, 12);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(276, 23);
            this.lblPrompt.TabIndex = 0;
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(213, 42);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 1;
            this.cmdCancel.Text = "Cancel";
            // 
            // fAssignButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(300, 77);
            this.Controls.Add(this.lblPrompt);
            this.Controls.Add(this.cmdCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "fAssignButton";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assign Button";
            this.ResumeLayout(false);
        }
    }
}
