using System;

/// <summary>
/// The editing tools' shared input members. A tool that keeps no state of its own does nothing on
/// Reset, Activate and Deactivate.
/// </summary>
internal abstract partial class ISeriesBase
{
  public virtual void HandleMouse(MouseEventArgs e) => throw new NotImplementedException();

  public virtual void HandleKey(KeyEventArgs e) => throw new NotImplementedException();

  public virtual void HandleElement(Bounds bounds) => throw new NotImplementedException();

  public virtual void Reset()
  {
  }

  public virtual void Activate()
  {
  }

  public virtual void Deactivate()
  {
  }

  public virtual void Commit() => throw new NotImplementedException();

  public virtual void Cancel() => throw new NotImplementedException();

  internal sealed class Node
  {
  }
}
