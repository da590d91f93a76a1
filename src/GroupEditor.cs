using System.Linq;

/// <summary>
/// Deletes a run of vertices from one polygon: a left press sets the anchor on the vertex
/// nearest the mouse, the run then reaches forward to the vertex of that polygon nearest the
/// mouse, and a second press or Enter deletes the run, both ends included.
/// </summary>
internal sealed class GroupEditor : ISeriesBase, IInputHandler, IReadiness
{
    private Region currentRegion;

    private ISeriesBase.BindingKey.RangeBindingKey bindingKey;

    /// <summary>
    /// Null until an anchor is set, so check HasValue before reading it.
    /// </summary>
    private System.Nullable<Bounds> anchorBounds;

    internal GroupEditor(MainForm mainForm) : base(mainForm)
    {
    }

    public override bool IsReady() => !anchorBounds.HasValue;

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button != MouseButtons.Left)
            return;
        if (anchorBounds.HasValue)
        {
            Commit();
            return;
        }
        var (region, index) = NearestVertex(mousePoint);
        if (region == null)
            return;
        currentRegion = region;
        anchorBounds = region.Parts[index];
        HandleElement(mousePoint);
    }

    public override void HandleElement(Bounds bounds)
    {
        base.HandleElement(bounds);
        if (!anchorBounds.HasValue)
            return;
        var (region, index) = NearestVertex(bounds);
        bindingKey = region == currentRegion
            ? new ISeriesBase.BindingKey.RangeBindingKey(currentRegion.Parts.IndexOf(anchorBounds.Value), index, currentRegion)
            : null;
    }

    public override void Commit()
    {
        if (bindingKey != null)
        {
            int count = currentRegion.Parts.Count;
            int length = (bindingKey._end - bindingKey._start + count) % count + 1;
            foreach (int index in Enumerable.Range(bindingKey._start, length).Select(i => i % count).OrderByDescending(i => i))
                currentRegion.Parts.RemoveAt(index);
            context.OnLevelEdited();
        }
        Cancel();
    }

    public override void Cancel()
    {
        currentRegion = null;
        bindingKey = null;
        anchorBounds = null;
    }
}
