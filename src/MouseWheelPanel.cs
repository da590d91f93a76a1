/// <summary>
/// A panel that takes mouse wheel messages out of normal handling. With a handler set, the
/// message's WParam goes to the handler when it fits in an int. Wheel messages never reach the base
/// panel, but every other message does.
/// </summary>
internal sealed class MouseWheelPanel : System.Windows.Forms.Panel
{
    private const int WmMouseWheel = 0x020A;

    private MouseWheelPanel.WheelHandler wheelHandler;

    public MouseWheelPanel()
    {
    }

    protected override void WndProc(ref System.Windows.Forms.Message m)
    {
        if (m.Msg == WmMouseWheel)
        {
            if (wheelHandler != null)
            {
                long value = m.WParam.ToInt64();
                if (value > int.MaxValue)
                {
                    return;
                }
                wheelHandler.Invoke((int)value);
                return;
            }
        }
        else
        {
            base.WndProc(ref m);
        }
    }

    internal delegate void WheelHandler(long delta);
}
