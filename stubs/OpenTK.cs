// Stand-in for OpenTK.WinForms' GLControl and the OpenGL it drives, which are not served here.
// This is the renderer's host only: a plain control with a context once its handle exists.
// Nothing is drawn.
using System;
using System.Windows.Forms;

namespace OpenTK.Windowing.Common
{
    public interface IGraphicsContext
    {
    }
}

namespace OpenTK.Graphics.OpenGL
{
}

namespace OpenTK.WinForms
{
    public class GLControl : Control
    {
        private sealed class StandInContext : OpenTK.Windowing.Common.IGraphicsContext
        {
        }

        public OpenTK.Windowing.Common.IGraphicsContext Context { get; private set; }

        protected override void OnHandleCreated(EventArgs e)
        {
            Context = new StandInContext();
            base.OnHandleCreated(e);
        }
    }
}
