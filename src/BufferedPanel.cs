/*
 * A panel that paints through an off-screen buffer, so redraws don't flicker.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TallaVio
{
    public class BufferedPanel : Panel
    {
        public BufferedPanel():base()
        {
            this.DoubleBuffered = true;
        }
    }
}
