using NetTopologySuite.Geometries;
using NetTopologySuite.Geometries.Utilities;
using System.Linq;

/// <summary>
/// Joins polygons: a left press picks the polygon nearest the mouse, and a second press or Enter
/// puts the union of it and every polygon of its kind (ground or grass) that it overlaps in their
/// place, each outer ring and hole as a polygon of that kind. A polygon inside another does not
/// overlap it, so islands stay.
/// </summary>
internal sealed class GeometryOperations : ISeriesBase, IInputHandler, IReadiness
{
    private GeometrySource source;
    private Region region;

    internal GeometryOperations(MainForm form) : base(form)
    {
    }

    public override bool IsReady() => region == null;

    public override void HandleMouse(MouseEventArgs e)
    {
        base.HandleMouse(e);
        if (e.Button != MouseButtons.Left)
            return;
        if (region != null)
            Commit();
        else
            (region, _) = NearestVertex(mousePoint);
    }

    public override void Commit()
    {
        if (region != null)
        {
            Polygon picked = ToPolygon(region);
            var joined = Level.Polygons.Where(other => other == region || other.Grass == region.Grass && ToPolygon(other).Overlaps(picked)).ToList();
            Geometry union = GeometryFactory.Default.BuildGeometry(joined.Select(ToPolygon)).Union();
            Level.Polygons.RemoveAll(joined.Contains);
            foreach (Polygon polygon in PolygonExtracter.GetPolygons(union))
                foreach (Region part in GeometryHelpers.EnumerateRegions(polygon))
                {
                    part.Grass = region.Grass;
                    Level.Polygons.Add(part);
                }
            context.OnLevelEdited();
        }
        Cancel();
    }

    public override void Cancel() => region = null;

    private static Polygon ToPolygon(Region region) =>
        GeometryFactory.Default.CreatePolygon(region.EnumerateClosed().Select(point => new Coordinate(point.X, point.Y)).ToArray());
}
