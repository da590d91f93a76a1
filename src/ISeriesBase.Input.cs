using System;
using System.Linq;

/// <summary>
/// The editing tools' shared input members: the right button and Escape drop unfinished work,
/// Enter commits it, and the mouse's level point is kept in mousePoint. A tool that keeps no state
/// of its own does nothing on Activate, Commit and Cancel; a reset or a switch drops its work.
/// </summary>
internal abstract partial class ISeriesBase
{
  public virtual void HandleMouse(MouseEventArgs e)
  {
    if (e.Button == MouseButtons.Right)
      Cancel();
  }

  public virtual void HandleKey(KeyEventArgs e)
  {
    if (e.KeyCode == Keys.Enter)
      Commit();
    else if (e.KeyCode == Keys.Escape)
      Cancel();
  }

  public virtual void HandleElement(Bounds bounds) => mousePoint = bounds;

  public virtual void Reset() => Cancel();

  public virtual void Activate()
  {
  }

  public virtual void Deactivate() => Cancel();

  public virtual void Commit()
  {
  }

  public virtual void Cancel()
  {
  }

  protected Entry Level => context.CurrentLevel;

  /// <summary>
  /// The polygon with the vertex nearest the point, and that vertex's index; (null, -1) in a
  /// level without polygons.
  /// </summary>
  protected (Region, int) NearestVertex(Bounds point)
  {
    return Level.Polygons.SelectMany(region => region.Parts.Select((vertex, index) => (region, index, distance: (vertex - point).Length())))
      .OrderBy(hit => hit.distance).Select(hit => (hit.region, hit.index)).DefaultIfEmpty((null, -1)).First();
  }

  internal sealed class Node
  {
  }
}
