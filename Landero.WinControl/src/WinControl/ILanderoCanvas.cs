/*
 * Describes a paintable surface: a Graphics to draw with, a backing image, background and
 * visibility, repaint requests, and events raised before and after painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
    public interface ILanderoCanvas
    {
        Graphics GetCanvas();
        [除外]
        Image CanvasImage { get; set; }
        Color BackColor { get; set; }
        bool Visible { get; set; }
        void Refresh();
        void Invalidate(Rectangle rc);
        void Invalidate();
        event PaintEventHandler AfterPaint;
        event PaintEventHandler BeforePaint;
    }
}
