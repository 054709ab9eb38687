/*
 * Checks the TallaVio controls by their observable output: properties read through reflection, and
 * pixels of bitmaps the renderers draw on. Every test gets a fresh shown form from SetUp, which
 * TearDown disposes. Expected colours are not literals but are built from top-left pixels of the
 * library's own image resources, composited with Over onto the greys or amber the renderer should
 * lay under or over them. Pointer input is simulated by invoking the protected On... methods
 * through Raise, so no real mouse is needed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using NUnit.Framework;

namespace TallaVio.Tests
{
    /// <summary>
    /// One test for each control, then the rules they rest on. Strips are put on a shown form, and
    /// their renderers are reached through each strip's Renderer and the public Draw... methods,
    /// drawing on a bitmap whose pixels are read back.
    /// </summary>
    [TestFixture]
    public class ControlTests
    {
        /// <summary>
        /// Reads the library's embedded resources, so expected colours follow whatever images the
        /// assembly ships.
        /// </summary>
        private static readonly ResourceManager Images = new ResourceManager("TallaVio.Properties.Resources", typeof(MetaBlackButton).Assembly);
        /// <summary>
        /// Every drawing bitmap starts as this colour, and any pixel still equal to it counts as
        /// untouched.
        /// </summary>
        private static readonly Color Canvas = Color.Blue;
        private static readonly Color Dark = Color.FromArgb(76, 76, 76);
        /// <summary>
        /// Tests lay this over highlights at alpha 50, 90 or 100.
        /// </summary>
        private static readonly Color Amber = Color.FromArgb(255, 192, 0);
        private Form form;

        [SetUp]
        public void ShowForm()
        {
            this.form = new Form();
            this.form.Show();
        }

        [TearDown]
        public void CloseForm()
        {
            this.form.Dispose();
        }

        /// <summary>
        /// DoEvents pumps pending messages so the handle, layout and renderer exist before the test
        /// asserts. The same control is returned so creation and placement fit in one line.
        /// </summary>
        private T OnForm<T>(T control) where T : Control
        {
            this.form.Controls.Add(control);
            Application.DoEvents();
            return control;
        }

        /// <summary>
        /// Only pixel (0,0) is compared. Tests that tell resources apart by it need those images to
        /// differ at that pixel.
        /// </summary>
        private static Color Image(string name)
        {
            return ((Bitmap)Images.GetObject(name)).GetPixel(0, 0);
        }

        /// <summary>Raises a protected On... event method, as the pointer would.</summary>
        private static void Raise(object target, string method, EventArgs args)
        {
            // The overload is picked by the exact runtime type of args, so a MouseEventArgs
            // reaches OnMouseMove(MouseEventArgs). If no such method exists, GetMethod gives null
            // and Invoke throws.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { args.GetType() }, null).Invoke(target, new object[] { args });
        }

        /// <summary>A left button at (x,y); Mono gives toolbar items the strip's coordinates.</summary>
        private static MouseEventArgs Pointer(int x, int y)
        {
            return new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
        }

        /// <summary>How many handlers the item's MouseLeave holds (Mono's event key).</summary>
        private static int LeaveHandlers(ToolStripItem item)
        {
            // Events is protected on Component, and the key is the static MouseLeaveEvent field,
            // so handlers added through the public event are counted.
            EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item, null);
            Delegate handlers = events[typeof(ToolStripItem).GetField("MouseLeaveEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)];
            return handlers == null ? 0 : handlers.GetInvocationList().Length;
        }

        private static Bitmap Draw(int width, int height, Action<Graphics> draw)
        {
            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                // Clearing first means anything the renderer leaves alone stays exactly Canvas.
                g.Clear(Canvas);
                draw(g);
            }
            return bitmap;
        }

        private static Bitmap DrawItem(ToolStripItem item, Action<ToolStripItemRenderEventArgs> draw)
        {
            // The bitmap is 20 px wider than the item, so tests can sample pixels beyond
            // item.Width and see how far a renderer paints.
            return Draw(item.Width + 20, item.Height, g => draw(new ToolStripItemRenderEventArgs(g, item)));
        }

        private static Color Over(Color under, Color over)
        {
            // Source-over blending per channel with integer division. For example, under 0 and
            // over 255 at alpha 128 gives (255*128 + 0*127)/255 = 128. The result is always
            // opaque.
            Func<int, int, int> mix = (u, o) => (o * over.A + u * (255 - over.A)) / 255;
            return Color.FromArgb(255, mix(under.R, over.R), mix(under.G, over.G), mix(under.B, over.B));
        }

        private static bool Blank(Bitmap bitmap)
        {
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    // ARGB is compared exactly, so even a faint antialiased pixel makes the bitmap
                    // non-blank.
                    if (bitmap.GetPixel(x, y).ToArgb() != Canvas.ToArgb())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private static void Near(Color expected, Color actual, int tolerance = 3)
        {
            // Alpha is ignored, and tolerance 0 demands an exact RGB match.
            bool near = Math.Abs(expected.R - actual.R) <= tolerance && Math.Abs(expected.G - actual.G) <= tolerance && Math.Abs(expected.B - actual.B) <= tolerance;
            Assert.IsTrue(near, "expected about " + expected + " but was " + actual);
        }

        /// <summary>The colour the renderer gives an item's text: the drawn pixel farthest from the canvas.</summary>
        private static Color TextColor(ToolStrip strip, ToolStripItem item)
        {
            // Wide glyphs give many text pixels. The item's own ForeColor is passed in, so a
            // renderer that keeps it shows it and one that overrides it shows its own colour.
            Bitmap bitmap = Draw(60, 20, g => strip.Renderer.DrawItemText(new ToolStripItemTextRenderEventArgs(g, item, "WWW", new Rectangle(0, 0, 60, 20), item.ForeColor, item.Font, TextFormatFlags.Left)));
            Color farthest = Canvas;
            int distance = 0;
            for (int x = 0; x < bitmap.Width; x++)
            {
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    // Manhattan distance in RGB. The strict > keeps the first of equal pixels, and
                    // a bitmap with nothing drawn returns Canvas. Antialiasing is why callers
                    // allow tolerance 12.
                    int d = Math.Abs(c.R - Canvas.R) + Math.Abs(c.G - Canvas.G) + Math.Abs(c.B - Canvas.B);
                    if (d > distance)
                    {
                        distance = d;
                        farthest = c;
                    }
                }
            }
            return farthest;
        }

        /// <summary>Flat RGB(76,76,76) background, a border or none, and light grey text even for a red item.</summary>
        private static void AssertDarkStrip(ToolStrip strip, ToolStripItem item, bool border)
        {
            Bitmap back = Draw(strip.Width, strip.Height, g => strip.Renderer.DrawToolStripBackground(new ToolStripRenderEventArgs(g, strip, new Rectangle(Point.Empty, strip.Size), Color.Empty)));
            // Two opposite corners must match exactly, so the background is flat rather than a
            // gradient.
            Near(Dark, back.GetPixel(0, 0), 0);
            Near(Dark, back.GetPixel(strip.Width - 1, strip.Height - 1), 0);
            Bitmap edge = Draw(strip.Width, strip.Height, g => strip.Renderer.DrawToolStripBorder(new ToolStripRenderEventArgs(g, strip, new Rectangle(Point.Empty, strip.Size), Color.Empty)));
            // A drawn border must appear exactly when expected, and nothing may appear when it is
            // not.
            Assert.AreEqual(border, !Blank(edge), "border");
            // The item is left red for the rest of the calling test.
            item.ForeColor = Color.Red;
            Near(Color.LightGray, TextColor(strip, item), 12);
        }

        [Test]
        public void MetaBlackButtonSwapsImagesWithThePointer()
        {
            MetaBlackButton button = OnForm(new MetaBlackButton());
            Assert.AreEqual(FlatStyle.Flat, button.FlatStyle);
            Assert.AreEqual(0, button.FlatAppearance.BorderSize);
            Assert.AreEqual(ImageLayout.Stretch, button.BackgroundImageLayout);
            Assert.AreEqual(Color.Gainsboro, button.ForeColor);
            // ShowFocusCues is protected, so it is read through reflection.
            Assert.IsFalse((bool)typeof(MetaBlackButton).GetProperty("ShowFocusCues", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button, null));
            // Each state is identified only by the image's top-left pixel, swapping from normal to
            // hover on move, to pressed on down and back on leave.
            Assert.AreEqual(Image("gray_button"), ((Bitmap)button.BackgroundImage).GetPixel(0, 0));
            Raise(button, "OnMouseMove", Pointer(4, 4));
            Assert.AreEqual(Image("gray_button_hover"), ((Bitmap)button.BackgroundImage).GetPixel(0, 0));
            Raise(button, "OnMouseDown", Pointer(4, 4));
            Assert.AreEqual(Image("gray_button_pressed"), ((Bitmap)button.BackgroundImage).GetPixel(0, 0));
            Raise(button, "OnMouseLeave", EventArgs.Empty);
            Assert.AreEqual(Image("gray_button"), ((Bitmap)button.BackgroundImage).GetPixel(0, 0));
        }

        [Test]
        public void BufferedPanelPaintsDoubleBufferedAndHostsControls()
        {
            BufferedPanel panel = OnForm(new BufferedPanel());
            // DoubleBuffered is protected on Control.
            Assert.IsTrue((bool)typeof(Control).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel, null));
            MetaBlackButton button = new MetaBlackButton();
            panel.Controls.Add(button);
            Assert.AreSame(panel, button.Parent);
        }

        [Test]
        public void MenuStripIsFlatDarkWithLightGreyText()
        {
            TELRIBEXMenuStrip strip = OnForm(new TELRIBEXMenuStrip());
            ToolStripMenuItem item = new ToolStripMenuItem("File");
            strip.Items.Add(item);
            AssertDarkStrip(strip, item, false);
        }

        [Test]
        public void MenuStripSelectedItemGetsGradientUnderSelAndGreyTextAfterLeaving()
        {
            TELRIBEXMenuStrip strip = OnForm(new TELRIBEXMenuStrip());
            ToolStripMenuItem item = new ToolStripMenuItem("File");
            strip.Items.Add(item);
            item.Select();
            // Painting twice and expecting exactly one handler allows painting to subscribe to
            // MouseLeave but forbids it from adding a second subscription.
            Bitmap bitmap = DrawItem(item, strip.Renderer.DrawMenuItemBackground);
            DrawItem(item, strip.Renderer.DrawMenuItemBackground);
            Assert.AreEqual(1, LeaveHandlers(item), "one MouseLeave handler however often it is painted");
            // The top row blends sel over DarkGray and the bottom row over Gray, so the background
            // runs vertically from DarkGray to Gray under the image.
            Near(Over(Color.DarkGray, Image("sel")), bitmap.GetPixel(2, 0));
            Near(Over(Color.Gray, Image("sel")), bitmap.GetPixel(2, item.Height - 1));
            // While highlighted the item's own colour is kept; leaving forces light grey again.
            item.ForeColor = Color.Red;
            Near(Color.Red, TextColor(strip, item), 12);
            Raise(item, "OnMouseLeave", EventArgs.Empty);
            Near(Color.LightGray, TextColor(strip, item), 12);
        }

        [Test]
        public void ContextMenuKeepsBorderAndDrawsMarginSeparatorAndHighlight()
        {
            TELRIBEXContextMenu menu = new TELRIBEXContextMenu();
            ToolStripMenuItem item = new ToolStripMenuItem("Copy");
            ToolStripSeparator separator = new ToolStripSeparator();
            menu.Items.AddRange(new ToolStripItem[] { item, separator });
            // Showing the menu gives it a laid-out size, which the full-strip drawings use.
            menu.Show(this.form, 0, 0);
            AssertDarkStrip(menu, item, true);
            Bitmap margin = Draw(24, 40, g => menu.Renderer.DrawImageMargin(new ToolStripRenderEventArgs(g, menu, new Rectangle(0, 0, 24, 40), Color.Empty)));
            // The left column is DarkGray and the right Gray, so the margin runs horizontally.
            Near(Color.DarkGray, margin.GetPixel(0, 20), 4);
            Near(Color.Gray, margin.GetPixel(23, 20), 4);
            Bitmap line = Draw(separator.Width, separator.Height, g => menu.Renderer.DrawSeparator(new ToolStripSeparatorRenderEventArgs(g, separator, false)));
            // Only the middle row at the centre column is drawn. For example, a height of 6 marks
            // row 3 alone.
            for (int y = 0; y < separator.Height; y++)
            {
                Assert.AreEqual(y == separator.Height / 2, line.GetPixel(separator.Width / 2, y).ToArgb() != Canvas.ToArgb(), "row " + y);
            }
            item.Select();
            // The sample sits 5 px past item.Width, so the highlight must reach beyond the item's
            // own width.
            Near(Over(Canvas, Image("sel")), DrawItem(item, menu.Renderer.DrawMenuItemBackground).GetPixel(item.Width + 5, 2));
        }

        [Test]
        public void ContextMenuCheckDependsOnStateAndImage()
        {
            TELRIBEXContextMenu menu = new TELRIBEXContextMenu();
            ToolStripMenuItem item = new ToolStripMenuItem("Bold");
            menu.Items.Add(item);
            Func<Bitmap> check = () => Draw(30, 24, g => menu.Renderer.DrawItemCheck(new ToolStripItemImageRenderEventArgs(g, item, new Rectangle(3, 1, 20, 20))));
            item.CheckState = CheckState.Checked;
            Bitmap bitmap = check();
            // The checked image fills exactly the given rectangle. (3,1) and (22,20) are its
            // corners, (23,21) lies just outside, and exact equality means the image is copied
            // without blending.
            Assert.AreEqual(Image("selec"), bitmap.GetPixel(3, 1));
            Assert.AreEqual(Image("selec"), bitmap.GetPixel(22, 20));
            Assert.AreEqual(Canvas.ToArgb(), bitmap.GetPixel(23, 21).ToArgb());
            item.Image = new Bitmap(16, 16);
            // With an image on the item, a different resource is drawn.
            Assert.AreEqual(Image("selecNoItem"), check().GetPixel(10, 10));
            // The image stays set here, so these cases check that only Checked draws anything.
            foreach (CheckState state in new CheckState[] { CheckState.Unchecked, CheckState.Indeterminate })
            {
                item.CheckState = state;
                Assert.IsTrue(Blank(check()), state.ToString());
            }
        }

        [Test]
        public void ContextMenuHighlightsDisabledAndPressedItems()
        {
            TELRIBEXContextMenu menu = new TELRIBEXContextMenu();
            ToolStripMenuItem disabled = new ToolStripMenuItem("Paste");
            ToolStripMenuItem pressed = new ToolStripMenuItem("Cut");
            menu.Items.AddRange(new ToolStripItem[] { disabled, pressed });
            menu.Show(this.form, 0, 0);
            disabled.Enabled = false;
            disabled.Select();
            // Disabled items are still highlighted.
            Near(Over(Canvas, Image("sel")), DrawItem(disabled, menu.Renderer.DrawMenuItemBackground).GetPixel(2, 2));
            Raise(pressed, "OnMouseDown", Pointer(4, 4));
            Bitmap bitmap = DrawItem(pressed, menu.Renderer.DrawMenuItemBackground);
            Color once = Over(Canvas, Image("sel"));
            // Past the item's width one sel layer shows, while inside it two are stacked, so a
            // pressed item gets sel drawn twice over its own area.
            Near(once, bitmap.GetPixel(pressed.Width + 5, 2));
            Near(Over(once, Image("sel")), bitmap.GetPixel(pressed.Width - 1, 2));
        }

        [Test]
        public void StatusStripIsFlatDarkAndItsItemsGetNoHighlight()
        {
            TELRIBEXStatusStrip strip = OnForm(new TELRIBEXStatusStrip());
            ToolStripMenuItem item = new ToolStripMenuItem("Ready");
            strip.Items.Add(item);
            AssertDarkStrip(strip, item, false);
            item.Select();
            // A selected status-strip item gets no background at all.
            Assert.IsTrue(Blank(DrawItem(item, strip.Renderer.DrawMenuItemBackground)));
        }

        [Test]
        public void ToolStripIsFlatDarkWithHighlightedButtonsArrowAndCheck()
        {
            TELRIBEXToolStrip strip = OnForm(new TELRIBEXToolStrip());
            ToolStripButton button = new ToolStripButton("Save");
            ToolStripSplitButton split = new ToolStripSplitButton("Run");
            strip.Items.AddRange(new ToolStripItem[] { button, split });
            AssertDarkStrip(strip, button, false);
            button.Select();
            Bitmap bitmap = DrawItem(button, strip.Renderer.DrawButtonBackground);
            Color top = Over(Color.DarkGray, Image("sel"));
            // Row 0 gets amber at 90 and row 1 at 50 over the gradient top, while near the bottom
            // there is no amber, only sel over Gray.
            Near(Over(top, Color.FromArgb(90, Amber)), bitmap.GetPixel(button.Width / 2, 0), 4);
            Near(Over(top, Color.FromArgb(50, Amber)), bitmap.GetPixel(button.Width / 2, 1), 4);
            Near(Over(Color.Gray, Image("sel")), bitmap.GetPixel(button.Width / 2, button.Height - 3), 4);
            bitmap = Draw(split.Width + 2, split.Height, g => strip.Renderer.DrawSplitButton(new ToolStripItemRenderEventArgs(g, split)));
            // The arrow resource is checked at two points, the second one column past the split's
            // width, which the extra 2 px of bitmap makes readable.
            Assert.AreEqual(Image("ddarrow"), bitmap.GetPixel(split.Width - 15, 1));
            Assert.AreEqual(Image("ddarrow"), bitmap.GetPixel(split.Width, 16));
            // The rectangle passed in is ignored. The check lands at the same (3,1) to (22,20)
            // square as in the context menu.
            bitmap = Draw(30, 24, g => strip.Renderer.DrawItemCheck(new ToolStripItemImageRenderEventArgs(g, button, new Rectangle(0, 0, 16, 16))));
            Assert.AreEqual(Image("selec"), bitmap.GetPixel(3, 1));
            Assert.AreEqual(Image("selec"), bitmap.GetPixel(22, 20));
        }

        [Test]
        public void ToolStripButtonsArePressedAmberAndDisabledBare()
        {
            // Items are added before the strip is placed so layout gives each one Bounds, which
            // Pointer needs.
            TELRIBEXToolStrip strip = new TELRIBEXToolStrip();
            ToolStripButton button = new ToolStripButton("Save");
            ToolStripDropDownButton dropDown = new ToolStripDropDownButton("Open");
            ToolStripSplitButton split = new ToolStripSplitButton("Run");
            strip.Items.AddRange(new ToolStripItem[] { button, dropDown, split });
            OnForm(strip);
            ToolStripItem[] items = { button, dropDown, split };
            Action<ToolStripItemRenderEventArgs>[] draws = { strip.Renderer.DrawButtonBackground, strip.Renderer.DrawDropDownButtonBackground, strip.Renderer.DrawSplitButton };
            // A pressed item gets amber at alpha 100 over sel on DarkGray.
            Color washed = Over(Over(Color.DarkGray, Image("sel")), Color.FromArgb(100, Amber));
            for (int i = 0; i < items.Length; i++)
            {
                MouseEventArgs pointer = Pointer(items[i].Bounds.X + 4, items[i].Bounds.Y + 4);
                Raise(items[i], "OnMouseDown", pointer);
                // This confirms mouse-down took effect before drawing.
                Assert.IsTrue(items[i].Pressed, items[i].Text);
                Near(washed, DrawItem(items[i], draws[i]).GetPixel(4, 3), 6);
                // Releasing before disabling keeps the pressed state out of the disabled check.
                Raise(items[i], "OnMouseUp", pointer);
                items[i].Enabled = false;
                items[i].Select();
                // Even when selected, a disabled tool-strip item must leave pixel (4,3) exactly
                // Canvas.
                Assert.AreEqual(Canvas.ToArgb(), DrawItem(items[i], draws[i]).GetPixel(4, 3).ToArgb(), items[i].Text);
            }
        }

        [Test]
        public void ToolStripDropDownItemsTurnBlackWhileHighlighted()
        {
            TELRIBEXToolStrip strip = OnForm(new TELRIBEXToolStrip());
            ToolStripDropDownButton dropDown = new ToolStripDropDownButton("Open");
            strip.Items.Add(dropDown);
            ToolStripMenuItem item = new ToolStripMenuItem("Recent");
            ToolStripMenuItem disabled = new ToolStripMenuItem("Closed");
            dropDown.DropDownItems.AddRange(new ToolStripItem[] { item, disabled });
            // Drop-down items are drawn with the drop-down's renderer, not the strip's, and this
            // one uses black text and amber where the context menu keeps its own colour.
            ToolStripRenderer renderer = dropDown.DropDown.Renderer;
            item.Select();
            Bitmap bitmap = DrawItem(item, renderer.DrawMenuItemBackground);
            DrawItem(item, renderer.DrawMenuItemBackground);
            Assert.AreEqual(1, LeaveHandlers(item), "one MouseLeave handler however often it is painted");
            Color highlight = Over(Canvas, Image("sel"));
            // Amber at 90 marks only the top row, and the middle shows sel over Canvas alone.
            Near(Over(highlight, Color.FromArgb(90, Amber)), bitmap.GetPixel(item.Width / 2, 0), 4);
            Near(highlight, bitmap.GetPixel(item.Width / 2, item.Height / 2));
            Near(Color.Black, TextColor(dropDown.DropDown, item), 12);
            Raise(item, "OnMouseLeave", EventArgs.Empty);
            Near(Color.LightGray, TextColor(dropDown.DropDown, item), 12);
            disabled.Enabled = false;
            disabled.Select();
            // Sampled at the other item's size, a disabled highlighted item gets black at alpha 50
            // over the same highlight.
            Near(Over(highlight, Color.FromArgb(50, Color.Black)), DrawItem(disabled, renderer.DrawMenuItemBackground).GetPixel(item.Width / 2, item.Height / 2));
        }
    }
}
