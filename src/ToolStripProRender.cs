/*
 * The background passes build highlights in layers, stacked in the same order: a dark-gray-to-gray
 * gradient where used, the sel image, an outer and an inner translucent amber outline, and an
 * amber wash on top for pressed buttons. Only the menu-item pass affects text. It sets a
 * highlighted item's ForeColor to black, sets the shared underHover flag and attaches
 * Item_MouseLeave, which turns the item light grey again and clears the flag. The text pass reads
 * that flag and forces light grey only while it is clear. Button, drop-down and split-button
 * passes draw no background at all for disabled items.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;

namespace TallaVio
{
    /// <summary>
    /// Renderer for TELRIBEXToolStrip. It builds on the system renderer and paints a flat dark grey
    /// strip, light grey text, and an amber-outlined highlight image over hovered or pressed items.
    /// </summary>
    class ToolStripProRender : ToolStripSystemRenderer
    {
        /// <summary>
        /// Content panels hosted with this renderer get no border.
        /// </summary>
        protected override void InitializeContentPanel(ToolStripContentPanel contentPanel)
        {
            contentPanel.BorderStyle = BorderStyle.None;
            base.InitializeContentPanel(contentPanel);
        }

        /// <summary>
        /// Gives the strip a light grey foreground when the renderer attaches to it.
        /// </summary>
        protected override void Initialize(ToolStrip toolStrip)
        {
            base.Initialize(toolStrip);
            toolStrip.ForeColor = Color.LightGray;
        }

        /// <summary>
        /// Each item starts light grey; the menu-item pass sets black while the item is
        /// highlighted, and Item_MouseLeave sets light grey back.
        /// </summary>
        protected override void InitializeItem(ToolStripItem item)
        {
            base.InitializeItem(item);
            item.ForeColor = Color.LightGray;
        }

        /// <summary>
        /// Set by the menu-item background pass when it draws a highlight and cleared by
        /// Item_MouseLeave. It is one flag for every item this renderer paints, so the most recent
        /// highlight or leave decides it. The button, drop-down and split-button passes never touch
        /// it.
        /// </summary>
        private bool underHover = false;

        /// <summary>
        /// Forces light grey while no highlight is in effect. With underHover set, the text keeps
        /// the color given in e, so the black set on a highlighted item is not overridden here.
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
        /// Only drop-down menus get the system border; every other strip, including the tool bar
        /// itself, is left borderless because nothing is drawn.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDownMenu)
                base.OnRenderToolStripBorder(e);
            else
            {

            }
        }

        protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
        {
            base.OnRenderGrip(e);
        }

        /// <summary>
        /// Paints nothing and leaves Handled false, so this renderer does not claim the panel
        /// background.
        /// </summary>
        protected override void OnRenderToolStripPanelBackground(ToolStripPanelRenderEventArgs e)
        {
            e.Handled = false;
        }
        /// <summary>
        /// Draws the selec mark at (3,1), 20 by 20, for every check it is asked to render. It
        /// neither tests the item's CheckState nor calls base.
        /// </summary>
        protected override void OnRenderItemCheck(ToolStripItemImageRenderEventArgs e)
        {
            e.Graphics.DrawImage(Properties.Resources.selec, 3, 1, 20, 20);
        }
        /// <summary>
        /// As in the menu renderer, the base background is covered by flat dark grey, since both
        /// brush colors are RGB 76,76,76.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBackground(e);

            Brush backgroundBrush = new LinearGradientBrush(e.AffectedBounds, Color.FromArgb(76, 76, 76), Color.FromArgb(76, 76, 76), 90f);
            e.Graphics.FillRectangle(backgroundBrush, new Rectangle(0, 0, e.AffectedBounds.Width, e.AffectedBounds.Height));
            backgroundBrush.Dispose();
        }

        /// <summary>
        /// Paints only for menu bars, context menus and drop-down menus; other strips get nothing
        /// from this method. A highlight here means: underHover set, item text turned black, the
        /// sel image, then an outer amber outline at alpha 90 and an inner one at alpha 50.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            Brush outerBrush;
            Brush innerBrush;
            
            if ((e.ToolStrip is MenuStrip) || (e.ToolStrip is ContextMenuStrip) || (e.ToolStrip is ToolStripDropDownMenu))
            {
                // Bar items and pressed drop-down items come here; other drop-down items go to the
                // else branch.
                if ((e.ToolStrip is MenuStrip) || (e.Item.Pressed))
                {
                    if (e.Item.Enabled)
                    {
                        // An enabled bar item under the mouse gets the full highlight, with a gray
                        // gradient beneath the sel image.
                        if (e.Item.Selected)
                        {
                            underHover = true;
                            // Black text stands out on the highlight image; the MouseLeave handler
                            // sets light grey again. It is removed before it is added, so an item
                            // holds one however often it is painted.
                            e.Item.ForeColor = Color.Black;
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                            drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                            e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                            // The two outlines nest one pixel apart, because DrawRectangle with a
                            // one-pixel pen covers width plus one pixels. For a 40 by 22 item, the
                            // outer outline covers x 0 to 39 and y 0 to 21, and the inner one
                            // covers x 1 to 38 and y 1 to 20.
                            outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                            innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                            e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                            e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                        }
                        
                    }
                    else
                    {
                        // A disabled item is not highlighted here but still gets the handler.
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                    }
                    // A pressed item is highlighted whether or not it is enabled, without the
                    // gradient. If it is also selected, this draws over the highlight from above.
                    if (e.Item.Pressed)
                    {
                        underHover = true;
                        e.Item.ForeColor = Color.Black;
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                        e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                        outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                        innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                        e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                        e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                    }
                }
                else
                {
                    // A drop-down item under the mouse is highlighted whether it is enabled or
                    // not.
                    if (e.Item.Selected)
                    {
                        if (e.Item.Enabled)
                        {
                            if (e.ToolStrip is MenuStrip)
                            {
                                underHover = true;
                                e.Item.ForeColor = Color.Black;
                                e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                                e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                                e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                                outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                                innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                                e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                                e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                            }
                            else
                            {
                                underHover = true;
                                e.Item.ForeColor = Color.Black;
                                e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                                e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                                e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                                outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                                innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                                e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                                e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                            }
                            
                        }
                        else
                        {
                            // A disabled item gets the same highlight and then a black wash at
                            // alpha 50 over the whole item, which dims it.
                            underHover = true;
                            e.Item.ForeColor = Color.Black;
                            e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                            e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                            e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                            outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                            innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                            e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                            e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(50, 0, 0, 0)), new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                        }
                        
                    }
                    if (e.Item.Pressed)
                    {
                        underHover = true;
                        e.Item.ForeColor = Color.Black;
                        e.Item.MouseLeave -= new EventHandler(Item_MouseLeave);
                        e.Item.MouseLeave += new EventHandler(Item_MouseLeave);
                        e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                    }
                }
            }
        }
        /// <summary>
        /// Resets the item that raised MouseLeave to light grey and clears underHover. A sender
        /// that is not a ToolStripItem makes the cast throw; the empty catch drops the exception
        /// and leaves underHover as it was.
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

        /// <summary>
        /// Fills the whole item with a vertical gradient, 90 degrees, from fromColor at the top to
        /// toColor at the bottom.
        /// </summary>
        private void drawGradient(Graphics g, ToolStripItem item, Color fromColor, Color toColor)
        {
            Rectangle rect = new Rectangle(0, 0, item.Width, item.Height);
            Brush gradient = new LinearGradientBrush(rect, fromColor, toColor, 90f);
            g.FillRectangle(gradient, rect);
            gradient.Dispose();
        }

        /// <summary>
        /// Replaces the system button background entirely: disabled buttons, and enabled ones that
        /// are neither selected nor pressed, get no background from here. A hovered button gets the
        /// gradient, the sel image and the two amber outlines. A pressed one repeats that and adds
        /// an amber wash at alpha 100. A button that is both selected and pressed is drawn twice,
        /// with the pressed layers on top.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Brush innerBrush;
            Brush outerBrush;
            if(e.Item.Enabled)
            {
                if (e.Item.Selected)
                {
                    drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                    // The sel image is clipped to a rectangle 10 pixels wider than the item, so a
                    // 24-pixel button lets the image reach x 34.
                    e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                    outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                    innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                    e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                    e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));

                }
                if (e.Item.Pressed)
                {
                    drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                    e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                    outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                    innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                    e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                    e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                    // Drawn last, the wash tints the gradient, image and outlines beneath it.
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, 255, 192, 0)), new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                }
            }

        }

        /// <summary>
        /// Same layering as OnRenderButtonBackground, for drop-down buttons: selected gets
        /// gradient, image and outlines, pressed adds the amber wash, and disabled gets nothing.
        /// </summary>
        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Brush innerBrush;
            Brush outerBrush;
            if (e.Item.Enabled)
            {
                if (e.Item.Selected)
                {
                    drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                    e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                    outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                    innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                    e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                    e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                }
                if (e.Item.Pressed)
                {
                    drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                    e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                    outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                    innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                    e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                    e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, 255, 192, 0)), new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                }
            }
        }

        /// <summary>
        /// Same layering for split buttons. The whole item, button and arrow parts together, is
        /// painted as one rectangle.
        /// </summary>
        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Brush innerBrush;
            Brush outerBrush;
            if (e.Item.Enabled)
            {
                if (e.Item.Selected)
                {
                    drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                    e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                    outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                    innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                    e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                    e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));

                }
                if (e.Item.Pressed)
                {
                    drawGradient(e.Graphics, e.Item, Color.DarkGray, Color.Gray);
                    e.Graphics.DrawImageUnscaledAndClipped(TallaVio.Properties.Resources.sel, new Rectangle(0, 0, e.Item.Width + 10, e.Item.Height));
                    outerBrush = new SolidBrush(Color.FromArgb(90, 255, 192, 0));
                    innerBrush = new SolidBrush(Color.FromArgb(50, 255, 192, 0));
                    e.Graphics.DrawRectangle(new Pen(outerBrush), new Rectangle(0, 0, e.Item.Width - 1, e.Item.Height - 1));
                    e.Graphics.DrawRectangle(new Pen(innerBrush), new Rectangle(1, 1, e.Item.Width - 3, e.Item.Height - 3));
                    e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(100, 255, 192, 0)), new Rectangle(0, 0, e.Item.Width, e.Item.Height));
                }
            }
            // The ddarrow image is drawn after the background in every state, disabled included,
            // 16 by 16 and starting 15 pixels from the right edge. For a 40-pixel button it spans
            // x 25 to 40.
            e.Graphics.DrawImage(Properties.Resources.ddarrow, e.Item.Width - 15, 1, 16, 16);
        }
   }
}
