/*
 * A TrackBar that does not move on the mouse wheel and passes the raw wParam to mouseWheel.
 */
using System.Windows.Forms;

internal sealed class MouseWheelTrackBar : TrackBar
{
    private const int WM_MOUSEWHEEL = 522;

    private MouseWheelHandler mouseWheel;

    protected override void WndProc(ref Message m)
    {
        if (m.Msg == WM_MOUSEWHEEL)
        {
            // The whole wParam is passed on, and the wheel delta sits in its high word. With no
            // handler the wheel does nothing.
            mouseWheel?.Invoke(m.WParam.ToInt32());
            return;
        }

        base.WndProc(ref m);
    }

    internal delegate void MouseWheelHandler(int delta);
}
