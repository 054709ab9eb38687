using System;
using System.Drawing;
using System.Windows.Forms;

namespace TallaVio
{
    public class MetaBlackButton : Button
    {
        public MetaBlackButton()
        {
            this.FlatStyle = FlatStyle.Flat;
            // With flat style and no border, the stretched background image alone draws the
            // button's face.
            this.FlatAppearance.BorderSize = 0;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.FlatAppearance.CheckedBackColor = Color.Black;
            this.BackgroundImage = Properties.Resources.gray_button;
            // The three mouse handlers swap among gray_button, its hover image and its pressed
            // image to show the pointer state.
            this.MouseMove += new MouseEventHandler(AdobeButton_MouseMove);
            this.MouseLeave += new EventHandler(AdobeButton_MouseLeave);
            this.MouseDown += new MouseEventHandler(AdobeButton_MouseDown);
            this.ForeColor = Color.Gainsboro;
        }

        private void AdobeButton_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every pointer move over the control, so a move made while the button is held
            // replaces the pressed image with the hover image.
            this.BackgroundImage = Properties.Resources.gray_button_hover;
        }

        private void AdobeButton_MouseLeave(object sender, EventArgs e)
        {
            this.BackgroundImage = Properties.Resources.gray_button;
        }

        private void AdobeButton_MouseDown(object sender, MouseEventArgs e)
        {
            this.BackgroundImage = Properties.Resources.gray_button_pressed;
        }

        protected override bool ShowFocusCues
        {
            get
            {
                // Returning false keeps the dotted focus rectangle from being drawn, even when the
                // button has keyboard focus.
                return false;
            }
        }
    }
}
