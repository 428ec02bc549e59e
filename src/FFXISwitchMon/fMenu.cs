using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Joy;

namespace FFXISwitchMon
{
    /// <summary>
    /// Radial menu window. The selection follows the joystick state read on each draw, and
    /// releasing the button bound to OpenMenu runs the highlighted item and closes the window.
    /// </summary>
    public class fMenu : Form
    {
        /// <summary>
        /// Convert value in radians to degrees.
        /// </summary>
        private const double RADTODEG = 180 / Math.PI;
        /// <summary>
        /// Convert value in degrees to radians.
        /// </summary>
        private const double DEGTORAD = Math.PI / 180;

        /// <summary>
        /// This wrapper class stores data about individual menu items.
        /// </summary>
        private class MenuItem
        {
            private int m_iconindex;
            private string m_menutext;
            private ActionCommand m_action;

            /// <summary>
            /// Fields are stored as given. The text may still hold %...% placeholders, which the
            /// fMenu constructor fills in.
            /// </summary>
            public MenuItem(int IconIndex, string MenuText, ActionCommand Command)
            {
                m_iconindex = IconIndex;
                m_menutext = MenuText;
                m_action = Command;
            }

            public int IconIndex
            {
                get { return m_iconindex; }
                set { m_iconindex = value; }
            }

            public string MenuText
            {
                get { return m_menutext; }
                set { m_menutext = value; }
            }

            public ActionCommand Command
            {
                get { return m_action; }
                set { m_action = value; }
            }
        }

        /// <summary>
        /// This is the default configuration of menu items. It is replaced when a custom order is set in the menu configuration.
        /// </summary>
        MenuItem[] menuitems = new MenuItem[] { new MenuItem(0, "Next", ActionCommand.ActivateNext), 
                                                new MenuItem(1, "Previous", ActionCommand.ActivatePrev), 
                                                new MenuItem(2, "Zoom" , ActionCommand.ToggleZoom), 
                                                new MenuItem(3, "%magstate%\n%curset%", ActionCommand.ToggleMagnifiers), 
                                                new MenuItem(4, "Next:\n%nextset%", ActionCommand.CycleSets) };

        private Graphics gMenu;
        private BufferedGraphicsContext buffermgr;
        private Joystick m_joy;
        private fMonitor m_parent;
        private SoundPlayer m_player;
        private Pen ui_penBase;
        private Pen ui_penSelector;
        private Pen ui_penSelectorCircle;
        private Brush ui_backgroundColor;
        private Brush ui_textColor;
        private Font ui_font;
        private int ui_itemcount;
        private int ui_itemchunksize;
        private int ui_centerX;
        private int ui_centerY;
        private int ui_iconsize;
        private int ui_animation_step;
        private int ui_next_think;
        private int ui_last_selected;
        private int ui_cur_selected;

        private int offsetangle = 270;
        private int ui_joysensitivity = 5000;

        private int dragoriginx;
        private int dragoriginy;
        private bool m_dragmode;

        private bool m_playsound;

        // This is a cache of menu item icons
        private Image[] imagelist;

        private System.ComponentModel.IContainer components;
        private ImageList liIcons;
        private Timer tDraw;

        /// <summary>
        /// Create a new menu instance. Joystick is the joystick that shall be referenced for menu operation.
        /// The menu subscribes to the joystick's ButtonPressUp event for the life of the menu window.
        /// </summary>
        /// <param name="parent">Main monitor window that hosts this menu (to load configuration info and such).</param>
        /// <param name="joystick">Joystick object to use for enabling/operating the menu.</param>
        public fMenu(fMonitor parent, Joystick joystick)
        {
            InitializeComponent();

            m_parent = parent;
            m_joy = joystick;

            // read the menu config if any
            {
                Options menu = m_parent.Config.OpenSubKey("menu");

                // load custom order configuration if any
                string order = menu.GetValue<string>("order");
                // since the values are a pipe-delimited string we store it in the ActionCommand order
                if (order != null && order != "")
                {
                    // populate a dictionary of all valid action titles
                    Dictionary<ActionCommand, string> commandtitles = new Dictionary<ActionCommand, string>();
                    // Titles come from config keys named "action:<command name>" and fall back to
                    // Program.DefaultMenuTitles. A command whose lookup throws is left out of the
                    // dictionary.
                    foreach (string s in Enum.GetNames(typeof(ActionCommand)))
                    {
                        ActionCommand c = (ActionCommand)Enum.Parse(typeof(ActionCommand), s);
                        // OpenMenu is not offered as an item, because its button is what confirms
                        // and closes the menu.
                        if (c == ActionCommand.OpenMenu)
                        {
                            continue;
                        }
                        try
                        {
                            commandtitles[c] = menu.GetValue<string>(string.Format("action:{0}", c.ToString()), Program.DefaultMenuTitles[c]);
                        }
                        catch { }
                    }

                    // we have a custom menu layout list, so this takes priority over the rest (more or less just for complete flexibility)
                    {
                        // The order is a pipe-delimited list of numeric ActionCommand values; for
                        // example "2|0|1" lists ActionCommand value 2 first. Each resolved entry
                        // is one wedge.
                        string[] entries = order.Split(new char[] { '|' });

                        // the current custom set of menu items; entries that resolve to no item are left out
                        List<MenuItem> items = new List<MenuItem>();
                        // for each listed entry
                        for (int i = 0; i < entries.Length; i++)
                        {
                            // resolve the item
                            try
                            {
                                // The same number is also used as the icon index, so icon
                                // positions in liIcons must follow the ActionCommand values.
                                int n = int.Parse(entries[i]);

                                ActionCommand id = (ActionCommand)n;

                                items.Add(new MenuItem(n, commandtitles[id], id));
                            }
                            catch { }
                        }

                        // re-assign the menu items now, all variables will redefine themselves during the first redraw since the divisions are changing
                        if (items.Count > 0) menuitems = items.ToArray();
                    }
                }
            }

            // these are used to calculate some default values
            bool mag_anyopen = m_parent.MagManager.AnyOpen();
            string cur_mag_name = m_parent.MagManager.ActiveSet.Name;
            string next_mag_name = "(none)";

            // now check the next magset name, if any
            MagSet next_mag_set = m_parent.MagManager.FindNextSet();

            if (next_mag_set != null)
            {
                next_mag_name = next_mag_set.Name;
            }

            // Placeholders are filled once per menu instance, so the texts show the magnifier
            // state at the moment the menu was created.
            for (int i = 0; i < menuitems.GetUpperBound(0) + 1; i++)
            {
                // replace placeholders
                menuitems[i].MenuText = Regex.Replace(menuitems[i].MenuText, "%magstate%", (mag_anyopen ? "Hide" : "Show"));
                menuitems[i].MenuText = menuitems[i].MenuText.Replace("%curset%", cur_mag_name);
                menuitems[i].MenuText = menuitems[i].MenuText.Replace("%nextset%", next_mag_name);
            }

            // set our desired window location
            this.Top = m_parent.Config.GetValue<int>("menutop", 0);
            // This position is saved by fMenu_FormClosing. StartPosition is Manual, so these
            // values are used as they are.
            this.Left = m_parent.Config.GetValue<int>("menuleft", 0);
            // assign the sound enabled option
            m_playsound = (m_parent.Config.GetValue<int>("menusound", 1) > 0);

            // assign the window's opacity
            try
            {
                // The setting is stored as a percentage and clamped to 0.1..1; for example 80
                // gives 0.8 and 5 gives 0.1. A read failure falls back to 0.8.
                double opacity = m_parent.Config.GetValue<int>("menuopacity", 80) / 100d;
                if (opacity < 0.10)
                {
                    opacity = 0.1;
                }
                if (opacity > 1d)
                {
                    opacity = 1;
                }
                this.Opacity = opacity;
            }
            catch
            {
                this.Opacity = 0.8;
            }

            // set jostick deadzone sensitivity
            ui_joysensitivity = m_parent.Config.GetValue<int>("menusensitivity", 5000);
            // This is the dead-zone radius in raw axis units, clamped to 1..30000. The axes are
            // treated as centred at 32767, so 30000 needs near-full deflection before any item is
            // selected.
            if (ui_joysensitivity < 1)
            {
                ui_joysensitivity = 1;
            }
            if (ui_joysensitivity > 30000)
            {
                ui_joysensitivity = 30000;
            }

            // set menu refresh interval (when active)
            tDraw.Interval = m_parent.Config.GetValue<int>("menudrawrate", 10);

            ui_font = new Font("Arial", 12.0f, FontStyle.Bold);

            ui_backgroundColor = new SolidBrush(Color.FromArgb(m_parent.Config.GetValue<int>("menucolorbg", Color.SlateGray.ToArgb())));

            // assign form color too
            this.BackColor = Color.FromArgb(m_parent.Config.GetValue<int>("menucolorbg", Color.SlateGray.ToArgb()));

            ui_textColor = new SolidBrush(Color.FromArgb(m_parent.Config.GetValue<int>("menucolortext", Color.Black.ToArgb())));

            ui_penBase = new Pen(Color.FromArgb(m_parent.Config.GetValue<int>("menucolorbase", Color.White.ToArgb())));

            ui_penSelector = new Pen(Color.FromArgb(m_parent.Config.GetValue<int>("menucolorselector", Color.White.ToArgb())), 2);

            // The centre ring uses the base colour, not the selector colour, at 8 px wide.
            ui_penSelectorCircle = new Pen(Color.FromArgb(m_parent.Config.GetValue<int>("menucolorbase", Color.White.ToArgb())), 8);

            // Icons are laid out by their larger side.
            ui_iconsize = liIcons.ImageSize.Width;
            if (ui_iconsize < liIcons.ImageSize.Height)
            {
                ui_iconsize = liIcons.ImageSize.Height;
            }

            // Degrees per wedge in integers; 5 items give 72, and 7 items give 51 (truncated).
            ui_itemcount = menuitems.GetUpperBound(0) + 1;
            // base drawing chunk each items gets set by dividing 360degrees into the number of menu items
            ui_itemchunksize = 360 / ui_itemcount;

            // Recomputed in fMenu_Resize. This is the centre used for the ring, the text and the
            // selector.
            ui_centerX = this.ClientRectangle.Width / 2;
            ui_centerY = this.ClientRectangle.Height / 2;

            ui_animation_step = 0;
            ui_next_think = 0;

            // -1 means no item is highlighted. Releasing the menu button then only closes the
            // window.
            ui_last_selected = -1;
            ui_cur_selected = -1;

            // load the icon cache
            buffermgr = new BufferedGraphicsContext();
            // The window Graphics is created once here. Each frame draws into a buffer from
            // buffermgr and renders it onto this Graphics.
            gMenu = Graphics.FromHwnd(this.Handle);

            // Images are copied once, so each frame reads this array instead of the ImageList.
            imagelist = new Image[liIcons.Images.Count];
            for (int i = 0; i < liIcons.Images.Count; i++)
            {
                imagelist[i] = liIcons.Images[i];
            }

            // and then the sound player
            try
            {
                // If this fails, m_player stays null. The Play call has its own try.
                m_player = new SoundPlayer();
                m_player.SoundLocation = m_parent.Config.GetValue<string>("menueventclicksound", System.IO.Path.Combine(Application.StartupPath, System.IO.Path.Combine("audio", "menufeedback.wav")));
            }
            catch { }

            this.Resize += new EventHandler(fMenu_Resize);
            this.FormClosing += new FormClosingEventHandler(fMenu_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.fMenu_FormClosed);

            this.MouseDown += new MouseEventHandler(this.fMenu_MouseDown);
            this.MouseUp += new MouseEventHandler(this.fMenu_MouseUp);
            this.MouseMove += new MouseEventHandler(fMenu_MouseMove);

            // Removed again in fMenu_FormClosed, so a closed menu no longer reacts to the shared
            // joystick.
            m_joy.ButtonPressUp += new ButtonPressCallback(this.m_joy_ButtonPressUp);
        }

        /// <summary>
        /// Persists the dragged position so the next menu opens at the same place.
        /// </summary>
        private void fMenu_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save our position
            m_parent.Config["menutop"] = this.Top;
            m_parent.Config["menuleft"] = this.Left;
        }

        private void fMenu_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_dragmode)
            {
                // set modes and coordinates
                int new_left = Cursor.Position.X - dragoriginx;
                int new_top = Cursor.Position.Y - dragoriginy;

                if (new_left != this.Left || new_top != this.Top)
                {
                    this.Left = new_left;
                    this.Top = new_top;
                }
            }
        }

        private void fMenu_MouseUp(object sender, MouseEventArgs e)
        {
            // disable move mode
            this.m_dragmode = false;
        }


        /// <summary>
        /// Records the cursor's offset from the window's top-left, so fMenu_MouseMove can keep that
        /// point under the cursor. The form is borderless, so ptclient stays at (0,0). With a
        /// border, rc holds the negative client offset, and subtracting it adds the frame width.
        /// </summary>
        private void fMenu_MouseDown(object sender, MouseEventArgs e)
        {
            Point ptclient = new Point(0, 0); 
            if (this.FormBorderStyle != FormBorderStyle.None) // if the form has a border
            {
                Rectangle rc=this.RectangleToClient(this.Bounds); // get the client rectangle
                ptclient.X = rc.X;
                ptclient.Y = rc.Y;
            }

            dragoriginx = e.X - ptclient.X;
            dragoriginy = e.Y - ptclient.Y;
            
            // enable movement
            this.m_dragmode = true;
        }

        private void fMenu_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_joy.ButtonPressUp -= new Joy.ButtonPressCallback(this.m_joy_ButtonPressUp);
        }

        /// <summary>
        /// Runs from the joystick's poll timer. Only the button bound to OpenMenu reacts: its
        /// release runs the highlighted command, if any, and then closes the menu.
        /// </summary>
        private void m_joy_ButtonPressUp(Joystick Joystick, int ID)
        {
            // if the id matches our configured id for menu access, then close
            if (m_parent.BindList.ContainsKey(ID))
            {
                // is the bind action the menu open/close
                if (m_parent.BindList[ID] == ActionCommand.OpenMenu)
                {
                    // dispatch command now
                    if (ui_cur_selected >= 0)
                    {
                        // The command runs before Close, while the menu window still exists.
                        m_parent.ExecuteCommand(menuitems[ui_cur_selected].Command);

                        try
                        {
                            if (m_playsound)
                                m_player.Play();
                        }
                        catch { }
                    }

                    this.Close();
                }
            }
        }

        private void fMenu_Resize(object sender, EventArgs e)
        {
            ui_centerX = this.ClientRectangle.Width / 2;
            ui_centerY = this.ClientRectangle.Height / 2;
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            DrawFrame();
        }

        /// <summary>
        /// This function is responsible for drawing the menu frame in realtime based on a timer tick. The joystick is polled for position change, and highlight updates
        /// are redefined thereof.
        /// </summary>
        private void DrawFrame()
        {
            // A draw tick can still arrive after the form has been disposed.
            if (this.IsDisposed)
            {
                return;
            }

            // The outer catch covers buffer allocation and rendering. The inner catch lets a
            // failed drawing step still render whatever was already drawn.
            try
            {
                BufferedGraphics gBuffered = buffermgr.Allocate(gMenu, this.ClientRectangle);
                gBuffered.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                // Clears the whole buffer to the background colour on every frame.
                gBuffered.Graphics.FillRegion(ui_backgroundColor, gBuffered.Graphics.Clip);
                try
                {
                    // resolve the timer
                    int cur_tick = WinAPI.GetTickCount();

                    // variables for animation
                    double chunk_sin = 0, chunk_cos = 0;

                    // joystick X and Y (rather inverted) common bases to derive the angle
                    int joy_X = 32767 - m_joy.State.X;
                    int joy_Y = 32767 - m_joy.State.Y;

                    // now what's our angle offset now that the joystick moved?

                    // get the angle of the diagonal hypotenuse measured from the joystick
                    int hypotenuse = (int)Math.Sqrt(Math.Pow(Math.Abs(joy_X), 2) + Math.Pow(Math.Abs(joy_Y), 2));

                    // current chunk segment index that is being selected
                    int cur_sel_index = -1;

                    // Inside the dead zone cur_sel_index stays -1, which clears the highlight.
                    if (hypotenuse > ui_joysensitivity)
                    {
                        // convert cartesian coordinates (x & y) into radians for our initial offset angle
                        // Joystick center is the origin.
                        // Determine which quadrant we're into and calculate from there.
                        // One angle calculation will happen per redraw (limit user interaction by invoking timer modifications to change rate).
                        if (joy_X >= 0 && joy_Y >= 0) // quadrant 1
                        {
                            // Each branch adds its quadrant's base angle to an atan. The result is
                            // offsetangle in screen degrees: 0 along +X, growing clockwise, with
                            // 270 pointing to the top. joy_X = 0 with joy_Y > 0 gives 180 + 90 =
                            // 270, the initial value. A zero divisor makes the ratio infinite, and
                            // atan then gives 90°.
                            offsetangle = (int)(180 + Math.Atan(Math.Abs((double)joy_Y / joy_X)) * RADTODEG); // PI*3/2
                        }
                        else if (joy_X < 0 && joy_Y >= 0) // quadrant 4
                        {
                            offsetangle = (int)(270 + Math.Atan(Math.Abs((double)joy_X / joy_Y)) * RADTODEG); // 0
                        }
                        else if (joy_X < 0 && joy_Y < 0) // quadrant 3
                        {
                            offsetangle = (int)(Math.Atan(Math.Abs((double)joy_Y / joy_X)) * RADTODEG); // PI/2
                        }
                        else if (joy_X >= 0 && joy_Y < 0) // quadrant 2
                        {
                            offsetangle = (int)(90 + Math.Atan(Math.Abs((double)joy_X / joy_Y)) * RADTODEG);
                        }

                        // assign a potential new highlighted chunk (to be drawn last to make it look like it's foremost)
                        int sel_degree = offsetangle + 90;
                        sel_degree += ui_itemchunksize/2;
                        if (sel_degree >= 360)
                        {
                            sel_degree -= 360;
                        }

                        cur_sel_index = Math.Min(sel_degree / ui_itemchunksize, ui_itemcount - 1); // which chunk is selected based on current joy offset
                    }

                    // draw center circle
                    gBuffered.Graphics.DrawEllipse(ui_penSelectorCircle, ui_centerX - 47, ui_centerY - 47, 94, 94);

                    if (cur_sel_index >= 0) // if we have a valid selected index draw the indicator
                    {
                        // draw the selector in the center

                        string text = menuitems[cur_sel_index].MenuText;
                        // The text is wrapped into an 85×85 box and centred using its measured
                        // size.
                        SizeF size = gBuffered.Graphics.MeasureString(text, ui_font, new SizeF( 85, 85 ));

                        gBuffered.Graphics.DrawString(text, ui_font, ui_textColor, new RectangleF(ui_centerX - size.Width / 2, ui_centerY - size.Height / 2, 85, 85));

                        // draw the selection wing
                        // north point
                        Point P_north_1 = new Point();
                        Point P_north_2 = new Point();

                        // The wing is a chevron defined at angle 0 and rotated about the centre by
                        // offsetangle. At angle 0 its tip is 57 px right of centre and its arms
                        // end at 52 px, 10 px above and below. The rotation is x' = (x-cx)cos -
                        // (y-cy)sin + cx and y' = (x-cx)sin + (y-cy)cos + cy. At offsetangle 0 the
                        // tip is at (cx+57, cy).
                        chunk_sin = Math.Sin(offsetangle * DEGTORAD);
                        chunk_cos = Math.Cos(offsetangle * DEGTORAD);

                        int X_trans_bigger = ui_centerX + 52;
                        int Y_trans_top = ui_centerY - 10;

                        int X_trans = ui_centerX + 57;
                        int Y_trans = ui_centerY;

                        P_north_1.X = (int)(X_trans * chunk_cos - Y_trans * chunk_sin - ui_centerX * chunk_cos + ui_centerY * chunk_sin + ui_centerX);
                        P_north_1.Y = (int)(X_trans * chunk_sin + Y_trans * chunk_cos - ui_centerX * chunk_sin - ui_centerY * chunk_cos + ui_centerY);

                        P_north_2.X = (int)(X_trans_bigger * chunk_cos - Y_trans_top * chunk_sin - ui_centerX * chunk_cos + ui_centerY * chunk_sin + ui_centerX);
                        P_north_2.Y = (int)(X_trans_bigger * chunk_sin + Y_trans_top * chunk_cos - ui_centerX * chunk_sin - ui_centerY * chunk_cos + ui_centerY);

                        gBuffered.Graphics.DrawLine(ui_penSelector, P_north_1, P_north_2);

                        // south point
                        Point P_south_1 = new Point();
                        Point P_south_2 = new Point();


                        int Y_trans_bottom = ui_centerY + 10;

                        // Same tip as P_north_1, so both arms meet there.
                        P_south_1.X = (int)(X_trans * chunk_cos - Y_trans * chunk_sin - ui_centerX * chunk_cos + ui_centerY * chunk_sin + ui_centerX);
                        P_south_1.Y = (int)(X_trans * chunk_sin + Y_trans * chunk_cos - ui_centerX * chunk_sin - ui_centerY * chunk_cos + ui_centerY);

                        P_south_2.X = (int)(X_trans_bigger * chunk_cos - Y_trans_bottom * chunk_sin - ui_centerX * chunk_cos + ui_centerY * chunk_sin + ui_centerX);
                        P_south_2.Y = (int)(X_trans_bigger * chunk_sin + Y_trans_bottom * chunk_cos - ui_centerX * chunk_sin - ui_centerY * chunk_cos + ui_centerY);

                        gBuffered.Graphics.DrawLine(ui_penSelector, P_south_1, P_south_2);
                    }

                    // Any selection change, including to or from -1, restarts the animation so the
                    // previous item slides back.
                    if (ui_cur_selected != cur_sel_index)
                    {
                        // ok, we checked the new selected wedge index before rendering. run animation.

                        ui_next_think = 0; // next animation tick to apply
                        ui_animation_step = 0;

                        ui_last_selected = ui_cur_selected;
                        ui_cur_selected = cur_sel_index;
                    }

                    // The step advances by 4 up to 20, at most once per change of the tick count.
                    // ui_next_think is reset to 0 on a selection change, so the first frame after
                    // it already draws at step 4.
                    if ((cur_tick >= ui_next_think) && (ui_animation_step < 20)) // don't allow animation logic to advance till timer resets
                    {
                        ui_animation_step += 4;

                        // this timer is how quickly we animate the menu activation
                        ui_next_think = cur_tick + 1;
                    }

                    for (int i = 0; i < ui_itemcount; i++)
                    {
                        // mark the new chunk index
                        int chunk_deg = ui_itemchunksize * i - 90; // select from the north (rotate 90CCW to accomodate)
                        if (chunk_deg >= 360)
                        {
                            chunk_deg -= 360;
                        }

                        {
                            // NOTE : this rotation done like this because the default coordinate system used for drawing is NW=0,0, and with a DX control .. well, we'll leave it.
                            chunk_sin = Math.Sin(chunk_deg * DEGTORAD);
                            chunk_cos = Math.Cos(chunk_deg * DEGTORAD);

                            // Icons sit on a circle of radius 90 around the form centre. They are
                            // shifted by half the icon size so each icon's middle lies on the
                            // circle.
                            int cur_left = (int)(chunk_cos * 90 + (this.Width / 2 - ui_iconsize / 2));
                            int cur_top = (int)(chunk_sin * 90 + (this.Height / 2 - ui_iconsize / 2));

                            // animate active icon offscreen
                            if (ui_last_selected == i)
                            {
                                // The previous item starts 20 px further out and moves back in by
                                // 4 px per step, resting at step 20.
                                cur_left += (int)(Math.Abs(20 - ui_animation_step) * chunk_cos);
                                cur_top += (int)(Math.Abs(20 - ui_animation_step) * chunk_sin);
                            }
                            // animate new icon onscreen
                            if (ui_cur_selected == i)
                            {
                                // The highlighted item moves outward by the step and ends 20 px
                                // beyond its rest position.
                                cur_left += (int)(ui_animation_step * chunk_cos);
                                cur_top += (int)(ui_animation_step * chunk_sin);
                            }

                            // draw the icon, it's sizing is controlled by actual size of the icon. needs to accomodate both widths to get the max value
                            gBuffered.Graphics.DrawImageUnscaled(imagelist[menuitems[i].IconIndex], cur_left, cur_top);
                        }
                    }

                }
                catch { }

                // draw buffer
                gBuffered.Render(gMenu);
                gBuffered.Dispose();
            }
            catch { }
        }

        /// <summary>
        /// A tick means to update the screen and animate the menu rendering as needed.
        /// </summary>
        private void tDraw_Tick(object sender, System.EventArgs e)
        {
            DrawFrame();
        }

        /// <summary>
        /// Drawing starts only once the form has loaded, so ticks never arrive before the window
        /// exists.
        /// </summary>
        private void fMenu_Load(object sender, EventArgs e)
        {
            // kick off the frame animator
            tDraw.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing && (gMenu != null))
            {
                gMenu.Dispose();
                buffermgr.Dispose();
                ui_font.Dispose();
                ui_backgroundColor.Dispose();
                ui_textColor.Dispose();
                ui_penBase.Dispose();
                ui_penSelector.Dispose();
                ui_penSelectorCircle.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fMenu));
            this.liIcons = new System.Windows.Forms.ImageList(this.components);
            this.tDraw = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // liIcons
            // 
            this.liIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("liIcons.ImageStream")));
            this.liIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.liIcons.Images.SetKeyName(0, "menu_nextwindow.png");
            this.liIcons.Images.SetKeyName(1, "menu_prevwindow.png");
            this.liIcons.Images.SetKeyName(2, "menu_zoom.png");
            this.liIcons.Images.SetKeyName(3, "menu_togglemag.png");
            this.liIcons.Images.SetKeyName(4, "menu_cyclemag.png");
            // 
            // tDraw
            // 
            this.tDraw.Interval = 10;
            this.tDraw.Tick += new System.EventHandler(this.tDraw_Tick);
            // 
            // fMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "fMenu";
            this.Opacity = 0.8;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "fMenu";
            this.TopMost = true;
            this.TransparencyKey = System.Drawing.Color.Fuchsia;
            this.Load += new System.EventHandler(this.fMenu_Load);
            this.ResumeLayout(false);

        }
    }
}
