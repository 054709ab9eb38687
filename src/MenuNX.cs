/*
 * Gives menu bars, status bars and context menus a dark theme. MainMenuRenderer paints a flat dark
 * grey background and light grey text, and draws a highlight image over hovered or pressed menu
 * items. The TELRIBEX strip classes attach a renderer and light grey text in their constructors;
 * the tool bar uses ToolStripProRender instead. The renderer keeps one underHover flag for every
 * item it paints. The menu-item background pass sets the flag when it draws a highlight, the text
 * pass reads it to decide whether to force light grey, and a MouseLeave handler attached by the
 * background pass clears it. WinForms paints an item's background before its text, so a flag set
 * during the background pass governs that same item's text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TallaVio
{
    /// <summary>
    /// Renderer for the menu, status and context strips below. Each TELRIBEX strip creates its own
    /// instance in its constructor, so underHover is not shared between strips.
    /// </summary>
    class MainMenuRenderer : ToolStripProfessionalRenderer
    {
        /// <summary>
        /// Menu bars and status bars get no border at all; any other strip, such as a context menu,
        /// keeps the base renderer's border.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (!(e.ToolStrip is MenuStrip) && !(e.ToolStrip is StatusStrip))
            {
                base.OnRenderToolStripBorder(e);
            }

        }
        /// <summary>
        /// Set when a menu item is painted highlighted and cleared by Item_MouseLeave; while it is
        /// set, OnRenderItemText stops forcing light grey. It is one flag for every item this
        /// renderer paints, so whichever item was last highlighted or left decides it.
        /// </summary>
        private bool underHover = false;
        

        /// <summary>
        /// Both branches end in the base call, which does the drawing. The only difference is that,
        /// without a highlight in effect, the color in e is replaced by light grey first; with
        /// underHover set, the color passed in is drawn unchanged.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (!underHover)
            {
                e.TextColor = Color.LightGray;
                base.OnRenderItemText(e);
            }
            else
                base.OnRenderItemText(e);
           

        }
        /// <summary>
        /// Gives the strip a light grey foreground when the renderer is attached, the same color
        /// the text pass forces.
        /// </summary>
        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);
            toolStrip.ForeColor = Color.LightGray;
        }

        /// <summary>
        /// Each item starts with the light grey foreground that Item_MouseLeave also sets back
        /// after a hover.
        /// </summary>
        protected override void InitializeItem(ToolStripItem item)
        {
            base.InitializeItem(item);
            item.ForeColor = Color.LightGray;
        }

        /// <summary>
        /// Replaces the base image drawing: the image is scaled into ImageRectangle, and an item
        /// without an image draws nothing.
        /// </summary>
        protected override void OnRenderItemImage(ToolStripItemImageRenderEventArgs e)
        {
            if (e.Image != null) //If item has a specified image then draw it
            {
                e.Graphics.DrawImage(e.Image, e.ImageRectangle);
            }
        }

        /// <summary>
        /// Fills the image margin with a horizontal gradient between gray and dark gray; the brush
        /// rectangle starts at the origin and has the margin's size.
        /// </summary>
        protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
        {
            LinearGradientBrush backgroundBrush = new LinearGradientBrush(new Rectangle(0, 0, e.AffectedBounds.Width, e.AffectedBounds.Height), Color.Gray, Color.DarkGray, 180f);
            e.Graphics.FillRectangle(backgroundBrush, e.AffectedBounds);
            backgroundBrush.Dispose();
        }

        /// <summary>
        /// Draws one line across the vertical middle of the separator in a white-to-gray gradient;
        /// for a 100 by 6 item the line runs from (0,3) to (100,3). The using blocks dispose brush
        /// and pen after each paint.
        /// </summary>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            using (LinearGradientBrush lineBrush = new LinearGradientBrush(new Point(0, 0), new Point(e.Item.Width, e.Item.Height / 2), Color.White, Color.Gray))
            using (Pen linePen = new Pen(lineBrush))
            {
                e.Graphics.DrawLine(linePen, 0, e.Item.Height / 2, e.Item.Width, e.Item.Height / 2);
            }
        }

        /// <summary>
        /// Expects a ToolStripMenuItem, since the cast throws for any other item type. Only the
        /// Checked state draws anything: the selec mark at (3,1), 20 by 20. An item that also has
        /// an image gets selecNoItem drawn over that mark in the same place. Unchecked and
        /// Indeterminate items show no mark.
        /// </summary>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)e.Item;
            if(item.CheckState==CheckState.Checked)
            {
                e.Graphics.DrawImage(Properties.Resources.selec, 3, 1, 20, 20);
                if (item.Image != null)
                {
                    e.Graphics.DrawImage(Properties.Resources.selecNoItem, 3, 1, 20, 20);
                }
            }


        }
        /// <summary>
        /// The base background is painted first and then covered. Both gradient colors are RGB
        /// 76,76,76, so the brush paints flat dark grey over a rectangle at the origin with the
        /// affected bounds' size.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            
            base.OnRenderToolStripBackground(e);


            Brush backgroundBrush = new LinearGradientBrush(e.AffectedBounds, Color.FromArgb(76, 76, 76), Color.FromArgb(76, 76, 76), 90f);
            e.Graphics.FillRectangle(backgroundBrush, new Rectangle(0, 0, e.AffectedBounds.Width, e.AffectedBounds.Height));
            backgroundBrush.Dispose();
        }

        /// <summary>
        /// Paints only for menu bars, context menus and drop-down menus; for any other strip
        /// nothing is drawn. Every item that reaches the block gets Item_MouseLeave, so it resets
        /// its color and underHover when the mouse leaves it.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if ((e.ToolStrip is MenuStrip) || (e.ToolStrip is ContextMenuStrip) || (e.ToolStrip is ToolStripDropDownMenu))
            {
                // Each handler is removed before it is added, so an item holds one however often
                // it is painted.
                e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                // Top-level items in the bar, and pressed items in drop-downs, take this branch;
                // drop-down items under the mouse take the else branch.
                if ((e.ToolStrip is MenuStrip) || (e.Item.Pressed))
                {
                    e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                    e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                    if (e.Item.Enabled)
                    {
                        // A pressed item gets the sel image. An item that is not pressed is reset
                        // through Item_MouseLeave before the selected test below, so a bar item
                        // that is neither pressed nor selected returns to light grey with
                        // underHover cleared.
                        if (e.Item.Pressed)
                        {
                            underHover = true;
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                            // The clip rectangle runs 10 pixels past the item's right edge: for a
                            // 60-pixel item the image may draw from x 0 to 70.
                            e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                        }
                        else
                        {
                            Item_MouseLeave(e.Item, null);
                        }
                        // Hover draws a dark-gray-to-gray gradient and then the sel image on top.
                        // A pressed item that is also selected gets the image again in the next
                        // block.
                        if (e.Item.Selected)
                        {
                            underHover = true;
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                            drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                            e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                        }
                        if (e.Item.Pressed)
                        {
                            underHover = true;
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                            // This pressed pass clips to the item's exact width, unlike the width
                            // plus 10 used above.
                            e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                        }
                        if (e.Item.Pressed)
                        {
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                        }
                    }
                    else
                    {
                        // A disabled item in this branch draws no highlight; it only keeps the
                        // handler.
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                    }
                }
                else
                {
                    // Drop-down items under the mouse get the sel image whether or not they are
                    // enabled, and set underHover either way.
                    if (e.Item.Selected)
                    {
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                        if (e.Item.Enabled)
                        {
                            if (e.ToolStrip is MenuStrip)
                            {
                                underHover = true;
                                e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                                e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                                e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                            }
                            else
                            {
                                underHover = true;
                                e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                                e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                                e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                            }
                        }
                        else
                        {
                            underHover = true;
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                            e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                        }
                    }
                    if (e.Item.Pressed)
                    {
                        underHover = true;
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                        e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                    }
                    else
                    {
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                    }
                    if (e.Item.Selected)
                    {
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                    }
                    else
                    {
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                    }
                }
            }

        }
        private void drawGradient(Graphics g, ToolStripItem item, Color fromColor, Color toColor)
        {
            Rectangle rect = new Rectangle(0, 0, item.Width, item.Height);
            Brush gradient = new LinearGradientBrush(rect, fromColor, toColor, 90f);
            g.FillRectangle(gradient, rect);
            gradient.Dispose();
        }
        /// <summary>
        /// Resets the item that raised the event to light grey and clears underHover. It is also
        /// called directly with null event args, which it never reads. If sender is not a
        /// ToolStripItem, the cast throws, the catch drops it, and underHover keeps its value.
        /// </summary>
        private void Item_MouseLeave(Object sender, EventArgs e)
        {
            try
            {
                ((ToolStripItem)sender).ForeColor = Color.LightGray;
                underHover = false;
            }
            catch { }
        }
        private void Item_MouseLeave1(Object sender, EventArgs e)
        {
        }
    }

    /// <summary>
    /// Menu bar whose renderer and text color are set in the constructor. The renderer's Initialize
    /// also sets the strip's foreground, so both routes give light grey.
    /// </summary>
    public class TELRIBEXMenuStrip : MenuStrip
    {
        public TELRIBEXMenuStrip()
            : base()
        {
            this.Renderer = new MainMenuRenderer();
            this.ForeColor = Color.LightGray;
        }
    }
    /// <summary>
    /// Status bar drawn by MainMenuRenderer, which leaves it without a border.
    /// </summary>
    public class TELRIBEXStatusStrip : StatusStrip
    {
        public TELRIBEXStatusStrip()
            : base()
        {
            this.Renderer = new MainMenuRenderer();
            this.ForeColor = Color.LightGray;
        }
    }
    /// <summary>
    /// Tool bar that, unlike the other strips here, is drawn by ToolStripProRender, with amber
    /// outlines on hovered buttons.
    /// </summary>
    public class TELRIBEXToolStrip : ToolStrip
    {
        public TELRIBEXToolStrip()
            : base()
        {
            this.Renderer = new ToolStripProRender();
            this.ForeColor = Color.LightGray;
        }
    }
    /// <summary>
    /// Context menu drawn by MainMenuRenderer; unlike the bars, it keeps the base border.
    /// </summary>
    public class TELRIBEXContextMenu : ContextMenuStrip
    {
        public TELRIBEXContextMenu()
            : base()
        {
            this.Renderer = new MainMenuRenderer();
            this.ForeColor = Color.LightGray;
        }
    }

}
