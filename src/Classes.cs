using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

#region Interfaces

internal interface IReadiness { bool IsReady(); }
internal interface IItemView { double GetWeight(); void SetState(ItemState state); }
internal interface IInputHandler : IReadiness { void HandleMouse(MouseEventArgs e); void HandleKey(KeyEventArgs e); void HandleElement(Bounds bounds); void Reset(); void Activate(); void Deactivate(); void Commit(); void Cancel(); }
internal interface IMessageSink { void Notify(string message); }
internal interface ILabeled { string GetLabel(); }
internal interface IResource { bool IsLoaded(); object GetPayload(); void Release(); }
internal interface IRefreshable { void Refresh(); }

#endregion

#region Enums

internal enum TileAnchor { NotTransparent = 10, Palette0, TopLeft, TopRight, BottomLeft, BottomRight }
internal enum LayerKind { Unclipped, Ground, Sky }
internal enum Orientation { Horizontal, Vertical }
internal enum ItemState { None, Selected, Highlight }
internal enum TextureKind { Picture = 100, Texture, Mask }

#endregion

#region Structs

internal struct LinkPair { public LinkSource First; public Direction Second; }
internal partial struct StrokeStyle { public double Width; public bool IsClosed; public bool IsFilled; public System.Windows.Media.FillRule FillRule; }
internal struct TextStyle { public System.Drawing.Font Font; public string FontName; public double OffsetX; public double OffsetY; public string Hint; }
internal struct Insets { public required double Left; public required double Top; public required double Right; public required double Bottom; }

#endregion

#region Static

internal static class NativeMethods
{
    /// <summary>
    /// Whether child is a window inside parent, found through the controls' parent chain (there is
    /// no user32 under Mono).
    /// </summary>
    internal static bool IsChild(nint parent, nint child)
    {
        Control control = Control.FromChildHandle(child);
        while (control != null && control.Handle != parent)
        {
            control = control.Parent;
        }
        return control != null && child != parent;
    }
}

/// <summary>
/// Which keys are down, kept from the key messages the editor's filter sees (there is no user32
/// under Mono); the run reads it on its own thread.
/// </summary>
internal static partial class KeyboardNative
{
    private static readonly bool[] down = new bool[256];

    internal static bool IsKeyDown(Keys key) => System.Threading.Volatile.Read(ref down[(int)key]);

    /// <summary>
    /// Both Shift keys arrive as ShiftKey, so it stands for each of them.
    /// </summary>
    internal static void SetKey(Keys key, bool isDown)
    {
        if (key == Keys.ShiftKey)
        {
            SetKey(Keys.LShiftKey, isDown);
            SetKey(Keys.RShiftKey, isDown);
        }
        System.Threading.Volatile.Write(ref down[(int)key], isDown);
    }

    internal static void Reset() => Array.Clear(down, 0, down.Length);
}

internal static class FeatureFlags
{
    private static bool loaded;
    public static bool IsEnabled;

    public static void RunWhen(Action action, bool condition)
    {
        if (condition)
        {
            action();
        }
    }
}

internal sealed class DoubleParser : ParserBase<double>
{
    public DoubleParser() : base(double.Parse)
    {
    }
}

#endregion
