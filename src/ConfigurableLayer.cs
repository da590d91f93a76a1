/// <summary>
/// Adds objects: Tab picks the kind, flower, apple, killer and start in turn (none at first),
/// the keys 1 to 9 the animation number (width), and a left press or Enter adds one at the
/// mouse.
/// </summary>
internal sealed class ConfigurableLayer : ISeriesBase, IInputHandler, IReadiness
{
    private bool enabled;
    private LayerMode mode = LayerMode.Both;
    private int width = 1;

    internal ConfigurableLayer(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => true;

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button == MouseButtons.Left)
            Commit();
    }

    public override void HandleKey(KeyEventArgs e)
    {
        base.HandleKey(e);
        if (e.KeyCode == Keys.Tab)
        {
            mode = (LayerMode)((int)mode % 4 + 1);
            enabled = true;
        }
        else if (e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D9)
            width = e.KeyCode - Keys.D0;
    }

    public override void Commit()
    {
        if (!enabled)
            return;
        Level.Objects.Add(new ChartItem(mousePoint, mode, MatchKind.Exact, width));
        context.OnLevelEdited();
    }
}
