/*
 * Builds one window that shows each TallaVio control. It has a menu strip and a tool strip whose
 * items open drop-downs, and a status strip. A double-buffered panel fills the rest, holds a
 * MetaBlackButton and opens a context menu with checked, imaged, separated and disabled entries.
 * Main creates and fills everything, then Application.Run shows the form and runs its message loop
 * until the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TallaVio;

namespace Example
{
    /// <summary>
    /// One form holding every TallaVio control.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread, and the clipboard,
        /// drag-and-drop and common dialogs fail without one.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "TallaVio";
            form.Size = new Size(480, 320);

            // Under Mono a drop-down takes its strip's renderer when it is made, so each item is
            // put on its strip before its drop-down is filled.
            TELRIBEXMenuStrip menu = new TELRIBEXMenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            ToolStripMenuItem view = new ToolStripMenuItem("View");
            menu.Items.AddRange(new ToolStripItem[] { file, view });
            file.DropDownItems.Add("Open");
            file.DropDownItems.Add(new ToolStripSeparator());
            file.DropDownItems.Add("Exit");
            view.DropDownItems.Add(new ToolStripMenuItem("Status bar") { Checked = true });

            TELRIBEXToolStrip tools = new TELRIBEXToolStrip();
            ToolStripDropDownButton open = new ToolStripDropDownButton("Open");
            ToolStripSplitButton run = new ToolStripSplitButton("Run");
            // Save is a plain button, Open and Run get drop-downs and Print is disabled, so the
            // strip shows each of those cases side by side.
            tools.Items.AddRange(new ToolStripItem[] { new ToolStripButton("Save"), open, run, new ToolStripButton("Print") { Enabled = false } });
            open.DropDownItems.Add("Recent");
            open.DropDownItems.Add("Browse");
            run.DropDownItems.Add("Debug");

            TELRIBEXStatusStrip status = new TELRIBEXStatusStrip();
            status.Items.Add(new ToolStripStatusLabel("Ready"));

            TELRIBEXContextMenu context = new TELRIBEXContextMenu();
            // A filled 16×16 bitmap gives Colour an image, so its check is drawn the with-image
            // way while Bold's is drawn without one.
            Bitmap icon = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(icon))
            {
                g.Clear(Color.SteelBlue);
            }
            context.Items.Add(new ToolStripMenuItem("Bold") { Checked = true });
            context.Items.Add(new ToolStripMenuItem("Colour", icon) { Checked = true });
            context.Items.Add(new ToolStripSeparator());
            context.Items.Add(new ToolStripMenuItem("Paste") { Enabled = false });

            BufferedPanel panel = new BufferedPanel();
            panel.Dock = DockStyle.Fill;
            panel.BackColor = Color.FromArgb(60, 60, 60);
            panel.ContextMenuStrip = context;
            panel.Controls.Add(new MetaBlackButton() { Text = "OK", Location = new Point(20, 20) });

            // Docking is laid out from the last added control backwards. The menu, added last,
            // therefore takes the top edge above the tool strip, the status strip takes the
            // bottom, and the fill panel gets what remains.
            form.Controls.Add(panel);
            form.Controls.Add(status);
            form.Controls.Add(tools);
            form.Controls.Add(menu);
            // This marks the menu as the form's main menu, which the form uses for keyboard menu
            // activation.
            form.MainMenuStrip = menu;
            Application.Run(form);
        }
    }
}
