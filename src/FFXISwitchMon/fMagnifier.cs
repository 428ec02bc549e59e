/*
 * Shows a live, zoomable copy of part of another window inside a small tool window. Both the timer
 * and paint events call DrawFrame, which stretches a rectangle of the source window into a back
 * buffer and renders it onto the form. Position, size, zoom, pan offset, border and lock flags
 * live in the MagData object passed in, and the mouse and menu handlers update it as the user
 * drags, scrolls or toggles options. The source follows the parent monitor's WindowChanged event
 * unless Lock Source is checked. The timer starts only after the form has loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace FFXISwitchMon
{
    public class fMagnifier : System.Windows.Forms.Form
    {

        private IContainer components;
        private ContextMenuStrip mOptions;
        private ToolStripMenuItem miAlwaysOnTop;
        private ToolStripMenuItem miKillMag;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem miPanMode;
        private ToolStripMenuItem miLockSource;
        private ToolStripMenuItem miCloseMag;
        /// <summary>
        /// Disposes the form's own Graphics and buffer context along with the designer components.
        /// gSource is null-checked because DrawFrame's fallback path can leave it null before
        /// SetSource assigns a new one.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                this.gMagnifier.Dispose();
                this.buffermgr.Dispose();
                if (this.gSource != null) this.gSource.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miLockSource = new System.Windows.Forms.ToolStripMenuItem();
            this.miPanMode = new System.Windows.Forms.ToolStripMenuItem();
            this.miAlwaysOnTop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.miCloseMag = new System.Windows.Forms.ToolStripMenuItem();
            this.miKillMag = new System.Windows.Forms.ToolStripMenuItem();
            this.mOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOptions
            // 
            this.mOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miLockSource,
            this.miPanMode,
            this.miAlwaysOnTop,
            this.toolStripSeparator1,
            this.miCloseMag,
            this.miKillMag});
            this.mOptions.Name = "mOptions";
            this.mOptions.Size = new System.Drawing.Size(184, 142);
            // 
            // miLockSource
            // 
            this.miLockSource.CheckOnClick = true;
            this.miLockSource.Name = "miLockSource";
            this.miLockSource.Size = new System.Drawing.Size(183, 22);
            this.miLockSource.Text = "Lock Source";
            this.miLockSource.Click += new System.EventHandler(this.miLockSource_Click);
            // 
            // miPanMode
            // 
            this.miPanMode.CheckOnClick = true;
            this.miPanMode.Image = global::FFXISwitchMon.Properties.Resources.lockitem;
            this.miPanMode.Name = "miPanMode";
            this.miPanMode.Size = new System.Drawing.Size(183, 22);
            this.miPanMode.Text = "Lock Window";
            this.miPanMode.Click += new System.EventHandler(this.miPanMode_Click);
            // 
            // miAlwaysOnTop
            // 
            this.miAlwaysOnTop.CheckOnClick = true;
            this.miAlwaysOnTop.Name = "miAlwaysOnTop";
            this.miAlwaysOnTop.Size = new System.Drawing.Size(183, 22);
            this.miAlwaysOnTop.Text = "Always On Top";
            this.miAlwaysOnTop.Click += new System.EventHandler(this.miAlwaysOnTop_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(180, 6);
            // 
            // miCloseMag
            // 
            this.miCloseMag.Name = "miCloseMag";
            this.miCloseMag.Size = new System.Drawing.Size(183, 22);
            this.miCloseMag.Text = "Hide Magnifier";
            this.miCloseMag.Click += new System.EventHandler(this.miCloseMag_Click);
            // 
            // miKillMag
            // 
            this.miKillMag.Image = global::FFXISwitchMon.Properties.Resources.DeleteHS;
            this.miKillMag.Name = "miKillMag";
            this.miKillMag.Size = new System.Drawing.Size(183, 22);
            this.miKillMag.Text = "Remove Window State";
            this.miKillMag.Click += new System.EventHandler(this.miKillMag_Click);
            // 
            // fMagnifier
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Fuchsia;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.ContextMenuStrip = this.mOptions;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "fMagnifier";
            this.ShowInTaskbar = false;
            this.Text = "Magnifier";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Load += new System.EventHandler(this.fMagnifier_Load);
            this.mOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The order matters here. clientborder is measured right after InitializeComponent, while
        /// the style is still SizableToolWindow, so it holds the real border thickness before
        /// SetBorderMode may strip the border. A stored Left, Top, Width or Height below zero keeps
        /// the designer default.
        /// </summary>
        public fMagnifier(fMonitor parent, MagData statedata, IntPtr InitialHwnd)
        {
            this.InitializeComponent();
            this.m_parent = parent;
            this.m_state = statedata;
            this.clientborder = new Size(this.Bounds.Width - this.ClientRectangle.Width, this.Bounds.Height - this.ClientRectangle.Height);
            this.buffermgr = new BufferedGraphicsContext();
            this.gMagnifier = Graphics.FromHwnd(this.Handle);
            this.SetSource(InitialHwnd);
            this.TopMost = statedata.AlwaysOnTop;
            this.miAlwaysOnTop.Checked = statedata.AlwaysOnTop;
            if (statedata.Left >= 0) this.Left = statedata.Left;
            if (statedata.Top >= 0) this.Top = statedata.Top;
            if (statedata.Width >= 0) this.Width = statedata.Width;
            if (statedata.Height >= 0) this.Height = statedata.Height;
            this.SetBorderMode(!this.m_state.BorderLess);
            this.miPanMode.Checked = !statedata.Unlocked;
            this.dragoffsetx = 0;
            this.dragoffsety = 0;
            this.Move += new EventHandler(this.fMagnifier_Move);
            this.Resize += new EventHandler(this.fMagnifier_Resize);
            this.MouseDown += new MouseEventHandler(this.fMagnifier_MouseDown);
            this.MouseUp += new MouseEventHandler(this.fMagnifier_MouseUp);
            this.MouseMove += new MouseEventHandler(this.fMagnifier_MouseMove);
            this.MouseWheel += new MouseEventHandler(this.fMagnifier_MouseWheel);
            this.DoubleClick += new EventHandler(this.fMagnifier_DoubleClick);
            this.Paint += new PaintEventHandler(this.fMagnifier_Paint);
            this.FormClosed += new FormClosedEventHandler(this.fMagnifier_FormClosed);
            this.FormClosing += new FormClosingEventHandler(this.fMagnifier_FormClosing);
            this.mOptions.Opening += new CancelEventHandler(this.mOptions_Opening);

            // Subscribed here, but WindowChanged is only hooked in Load, so source switches are
            // ignored until the form is shown.
            this.m_parent.OptionsUpdated += new genericevent(m_parent_OptionsUpdated);

            // Created disabled, and enabled in fMagnifier_Load. This means DrawFrame is not driven
            // by ticks before the window exists on screen.
            this.tMain = new Timer();
            // Interval is in milliseconds from the parent's config, with 30 as the default when
            // the key is absent. m_parent_OptionsUpdated re-reads it with the same default.
            this.tMain.Interval = this.m_parent.Config.GetValue<int>("maginterval", 30);
            this.tMain.Tick += new EventHandler(this.tMain_Tick);
            this.tMain.Enabled = false;
        }

        void m_parent_OptionsUpdated()
        {
            this.tMain.Interval = this.m_parent.Config.GetValue<int>("maginterval", 30);
        }

        /// <summary>
        /// SetSource does nothing while Lock Source is checked, so with the lock on, the magnifier
        /// stays on its current window.
        /// </summary>
        void m_parent_WindowChanged(FFXIWindow window)
        {
            this.SetSource(window.hwnd);
        }

        /// <summary>
        /// The background is deliberately never erased. Everything visible in the client area comes
        /// from DrawFrame, which fills and covers the whole client rectangle itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        void fMagnifier_Paint(object sender, PaintEventArgs e)
        {
            this.DrawFrame();
        }

        /// <summary>
        /// Borderless mode stores the size with the saved border added back. For example, if
        /// clientborder is (16, 38) and the borderless form is 200×150, the state records 216×188.
        /// That way a restore with a border yields the same client area.
        /// </summary>
        void fMagnifier_Resize(object sender, EventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.None)
            {
                this.m_state.Width = this.Width + clientborder.Width;
                this.m_state.Height = this.Height + clientborder.Height;
            }
            else
            {
                this.m_state.Width = this.Width;
                this.m_state.Height = this.Height;
            }
        }

        void fMagnifier_Move(object sender, EventArgs e)
        {
            this.m_state.Left = this.Left;
            this.m_state.Top = this.Top;
        }

        void fMagnifier_Load(object sender, EventArgs e)
        {
            this.m_parent.WindowChanged += new windowevent(m_parent_WindowChanged);
            this.tMain.Enabled = true;
        }

        /// <summary>
        /// The timer is stopped and disposed before the form closes, so no further ticks call
        /// DrawFrame.
        /// </summary>
        void fMagnifier_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.m_state.Visible = false;
            this.tMain.Enabled = false;
            this.tMain.Dispose();
        }
        /// <summary>
        /// Unhooks both parent events so the parent no longer calls into this closed form.
        /// </summary>
        void fMagnifier_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.m_parent.WindowChanged -= m_parent_WindowChanged;
            this.m_parent.OptionsUpdated -= m_parent_OptionsUpdated;
        }

        void tMain_Tick(object sender, EventArgs e)
        {
            this.DrawFrame();
        }

        /// <summary>
        /// While locked, the two 0x112 command values and 0xA1 never reach base handling. This
        /// stops the user from moving or sizing the window through its frame. All other messages
        /// pass through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (!m_state.Unlocked)
            {
                if (m.Msg == 0x112 && m.WParam.ToInt32() == 0xF010)
                    return;

                if (m.Msg == 0x112 && m.WParam.ToInt32() == 0xF000)
                    return;

                if (m.Msg == 0xA1)
                    return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// A left press records the client point where a pan starts. A right press records the
        /// cursor's distance from the window's outer top-left, because RectangleToClient(Bounds)
        /// gives the negative border offset. For example, with the outer corner at (-4, -23) in
        /// client terms and a click at (10, 10), the origin is (14, 33).
        /// </summary>
        void fMagnifier_MouseDown(object sender, MouseEventArgs e)
        {
            if (this.m_state.Unlocked)
            {
                switch (e.Button)
                {
                    case System.Windows.Forms.MouseButtons.Left:
                        this.dragoriginx = e.X;
                        this.dragoriginy = e.Y;
                        break;

                    case System.Windows.Forms.MouseButtons.Right:
                        Point offset = new Point(0, 0);
                        if (this.FormBorderStyle != FormBorderStyle.None)
                        {
                            Rectangle clientbounds = this.RectangleToClient(this.Bounds);
                            offset.X = clientbounds.X;
                            offset.Y = clientbounds.Y;
                        }

                        this.dragoriginx = e.X - offset.X;
                        this.dragoriginy = e.Y - offset.Y;
                        break;
                }
            }
            // Set on every press, even when locked: m_dragmode also controls the blue source
            // rectangle in DrawFrame.
            this.m_cancelmenu = false;
            this.m_dragmode = true;
        }

        /// <summary>
        /// Only a left release commits the temporary pan. The drag offset is folded into the stored
        /// OffsetX/OffsetY and then zeroed, so DrawFrame's sum stays the same.
        /// </summary>
        void fMagnifier_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.m_state.Unlocked)
            {
                switch (e.Button)
                {
                    case System.Windows.Forms.MouseButtons.Left:
                        this.m_state.OffsetX += this.dragoffsetx;
                        this.m_state.OffsetY += this.dragoffsety;
                        this.dragoffsetx = 0;
                        this.dragoffsety = 0;
                        break;
                }
            }

            this.m_dragmode = false;
        }

        void fMagnifier_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.m_dragmode && this.m_state.Unlocked)
            {
                switch (e.Button)
                {
                    // The pan is the cursor's travel since the press, applied live without
                    // touching the stored offset until release.
                    case System.Windows.Forms.MouseButtons.Left:
                        this.dragoffsetx = e.X - dragoriginx;
                        this.dragoffsety = e.Y - dragoriginy;
                        this.DrawFrame();
                        break;

                    case System.Windows.Forms.MouseButtons.Right:

                        int x, y;

                        // The new window corner is the cursor's screen position minus the grab
                        // point from MouseDown. With grab (14, 33) and the cursor at (514, 233),
                        // Left/Top become (500, 200).
                        x = System.Windows.Forms.Cursor.Position.X - this.dragoriginx;
                        y = System.Windows.Forms.Cursor.Position.Y - this.dragoriginy;

                        if (x != this.Left || y != this.Top)
                        {
                            // An actual move marks the right-button gesture as a drag, so
                            // mOptions_Opening suppresses the context menu that the release would
                            // otherwise open.
                            this.m_cancelmenu = true;
                            this.Left = x;
                            this.Top = y;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Steps are whole multiples of 120 in Delta. A Delta of 240 changes Zoom by 2, and a
        /// partial delta below 120 changes nothing but still redraws. Zoom is clamped to at least 1
        /// only when decreasing.
        /// </summary>
        void fMagnifier_MouseWheel(object sender, MouseEventArgs e)
        {
            if (this.m_state.Unlocked)
            {
                bool direction = e.Delta > 0;
                int steps = System.Math.Abs(e.Delta) / 120;

                if (direction)
                {
                    this.m_state.Zoom += steps;
                }
                else
                {
                    this.m_state.Zoom -= steps;
                    if (this.m_state.Zoom <= 0) this.m_state.Zoom = 1;
                }

                this.DrawFrame();
            }
        }

        /// <summary>
        /// Double-clicking while unlocked toggles between framed and borderless.
        /// </summary>
        void fMagnifier_DoubleClick(object sender, EventArgs e)
        {
            if (this.m_state.Unlocked)
            {
                this.SetBorderMode(this.FormBorderStyle == System.Windows.Forms.FormBorderStyle.None);
            }
        }

        void miAlwaysOnTop_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem toggle = (ToolStripMenuItem)sender;
                this.TopMost = toggle.Checked;
                this.m_state.AlwaysOnTop = toggle.Checked;
            }
        }

        /// <summary>
        /// The confirmation defaults to No. What KillWindow does with the state is decided by
        /// MagData.
        /// </summary>
        void miKillMag_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("This action will permanently remove the state information for this magnification window.\n\n Do you really wish to do this?",
                    "Confirm Action",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                this.m_state.KillWindow();
            }

        }

        /// <summary>
        /// Unchecking the lock re-targets the source to the parent's current window right away, if
        /// there is one. Checking it just freezes the present source.
        /// </summary>
        void miLockSource_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem toggle = (ToolStripMenuItem)sender;
                this.m_locksource = toggle.Checked;

                if (!toggle.Checked && this.m_parent.CurrentWindow != null)
                {
                    this.SetSource(this.m_parent.CurrentWindow.hwnd);
                }
            }
        }

        /// <summary>
        /// The menu reads "Lock Window", so checked means locked and the stored flag is inverted.
        /// </summary>
        void miPanMode_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripMenuItem)
            {
                ToolStripMenuItem toggle = (ToolStripMenuItem)sender;
                this.m_state.Unlocked = !toggle.Checked;
            }
        }

        void miCloseMag_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Consumes the one-shot flag set by a right-drag, cancelling just this opening of the
        /// menu.
        /// </summary>
        void mOptions_Opening(object sender, CancelEventArgs e)
        {
            if (m_cancelmenu)
            {
                e.Cancel = true;
                m_cancelmenu = false;
            }
        }

        /// <summary>
        /// Records the mode, switches the frame style, and stores the size in the same
        /// border-inclusive form as fMagnifier_Resize.
        /// </summary>
        private void SetBorderMode(bool border)
        {
            this.m_state.BorderLess = !border;

            if (border)
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
                this.m_state.Width = this.Width;
                this.m_state.Height = this.Height;
            }
            else
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.m_state.Width = this.Width + clientborder.Width;
                this.m_state.Height = this.Height + clientborder.Height;
            }
        }

        /// <summary>
        /// Zoom is the percentage of the client size copied from the source. For example, a 200×100
        /// client at Zoom 50 copies a 100×50 source area from (OffsetX + dragoffsetx, OffsetY +
        /// dragoffsety) and stretches it to 200×100, which doubles it. At Zoom 200 the view is
        /// halved instead.
        /// </summary>
        private void DrawFrame()
        {
            // A tick can arrive while the form is torn down, so disposed forms are skipped.
            if (!this.IsDisposed)
            {
                try
                {
                    Rectangle clientrect = this.RectangleToScreen(this.ClientRectangle);
                    int srcw, srch;
                    srcw = (clientrect.Width * this.m_state.Zoom) / 100;
                    srch = (clientrect.Height * this.m_state.Zoom) / 100;

                    // Drawing goes to an off-screen buffer that is filled slate gray first. Areas
                    // the copy does not cover, or a frame with no source, show gray.
                    BufferedGraphics buffer = this.buffermgr.Allocate(this.gMagnifier, this.ClientRectangle);
                    buffer.Graphics.FillRectangle(Brushes.SlateGray, this.ClientRectangle);
                    try
                    {
                        if (this.gSource != null)
                        {
                            WinAPI.StretchBlt(buffer.Graphics.GetHdc(), 0, 0, clientrect.Width, clientrect.Height, this.gSource.GetHdc(),
                                    this.m_state.OffsetX + this.dragoffsetx, this.m_state.OffsetY + this.dragoffsety, srcw, srch, WinAPI.RasterOperation.SRCCOPY);

                            buffer.Graphics.ReleaseHdc();
                            this.gSource.ReleaseHdc();

                            // While a mouse button is down, the copied region is outlined in blue
                            // on the source window itself.
                            if (this.m_dragmode)
                            {
                                Rectangle rect = new Rectangle(this.m_state.OffsetX + this.dragoffsetx,
                                    this.m_state.OffsetY + this.dragoffsety, srcw, srch);
                                this.gSource.DrawRectangle(Pens.Blue, rect);
                            }
                        }
                    }
                    catch (System.ArgumentException)
                    {
                        //Error here was caused by a lack of support by the drawing window.  We'll call it a failure and reset the drawing area as well.
                        buffer.Graphics.ReleaseHdc();
                        // On ArgumentException the source Graphics is dropped and the magnifier
                        // falls back to the desktop window. If Lock Source is checked, SetSource
                        // keeps gSource null, and later frames show only gray.
                        this.gSource.Dispose();
                        this.gSource = null;
                        this.SetSource(WinAPI.GetDesktopWindow());
                    }
                    catch (Exception) { }


                    // Other exceptions from the copy are ignored, so the buffer is still rendered
                    // with whatever it holds.
                    buffer.Render(this.gMagnifier);
                    buffer.Dispose();
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Replaces the Graphics the magnifier copies from; it does nothing while m_locksource is
        /// set. A zero handle is treated as a request for the desktop window.
        /// </summary>
        public void SetSource(IntPtr hWnd)
        {
            if (!this.m_locksource)
            {
                // The same non-zero handle returns early while its Graphics is alive, so the
                // Graphics for that window isn't recreated.
                if (hWnd != IntPtr.Zero && this.hWndTarget == hWnd && this.gSource != null)
                    return;

                if (this.gSource != null) this.gSource.Dispose();

                if (hWnd != IntPtr.Zero)
                {
                    this.hWndTarget = hWnd;
                    this.gSource = Graphics.FromHwnd(hWnd);
                }
                else
                {
                    this.hWndTarget = WinAPI.GetDesktopWindow();
                    this.gSource = Graphics.FromHwnd(this.hWndTarget);
                }
            }
        }
        private fMonitor m_parent;
        private MagData m_state;

        /// <summary>
        /// The drag origin is in client coordinates for a left-drag pan and in window-relative
        /// coordinates for a right-drag move. The drag offset is the uncommitted pan added on top
        /// of m_state's offset.
        /// </summary>
        private int dragoriginx, dragoriginy;
        private int dragoffsetx, dragoffsety;
        private bool m_dragmode = false;
        private bool m_cancelmenu = false;
        private bool m_locksource = false;

        private Timer tMain;
        private IntPtr hWndTarget;

        private Graphics gMagnifier;
        private Graphics gSource;

        private BufferedGraphicsContext buffermgr;

        /// <summary>
        /// The outer size minus the client size under the sizable tool border. It is captured once
        /// in the constructor and used to convert sizes when the form is borderless.
        /// </summary>
        private Size clientborder;
    }
}
