/*
 * Builds a three-point shape from Cell's factory points and a fixed middle point, then moves
 * everything so the first point sits at the given position. Recalculate stores where the middle
 * point lies relative to the origin. The copy constructor duplicates a layout field by field
 * without recomputing anything.
 */
using System.Collections.Generic;

internal sealed partial class Layout
{
    public Cell originPoint;
    public Cell firstPoint;
    public Cell secondPoint;
    public ShapeKind kind;
    public Shape state;
    public ShapeMode mode;
    public Bounds center;
    public Bounds offset;
    public Bounds anchor;
    public bool isLocked;
    public bool isHidden;
    public double startAngle;
    public double endAngle;
    public (Direction, double)? startHit;
    public (Direction, double)? endHit;
    public double lastDistance;
    public double lastAngle;
    public LinkPair? pendingEvent;
    public bool isDirty;
    public Direction direction;
    public Bounds vectorToA;
    public Bounds vectorToB;
    public double distanceToCenter;
    public List<WeightedItem> entries;
    public int count;
    private bool isValidated;
    public readonly HashSet<int> visitedIds = new HashSet<int>();

    public Direction Time => direction;

    public ShapeKind Kind => kind;

    public Layout(Bounds position)
    {
        Cell origin = Cell.CreateOrigin();
        Cell first = Cell.CreateFirst();
        Cell second = Cell.CreateSecond();
        Bounds middle = new Bounds(2.75, 4.04);

        count = 0;
        direction = default;
        state = default;
        pendingEvent = null;
        isDirty = false;
        kind = ShapeKind.Normal;
        mode = ShapeMode.Auto;
        isHidden = false;
        isLocked = false;
        anchor = default;
        startAngle = 0d;
        endAngle = 0d;
        endHit = null;
        startHit = null;
        lastDistance = -1d;
        lastAngle = -1d;
        // Taken before the shift below; the shift moves every point by the same amount, so these
        // differences still hold afterwards.
        vectorToA = first.Position - origin.Position;
        vectorToB = second.Position - origin.Position;
        // The middle point's distance from zero minus the origin's, measured before the shift and
        // not recomputed after it.
        distanceToCenter = middle.Length() - origin.Position.Length();
        originPoint = origin;
        firstPoint = first;
        secondPoint = second;
        center = middle;
        offset = default;
        entries = new List<WeightedItem>();

        // Moves the whole shape by position minus the first point: with the first point at (1, 0)
        // and position (5, 2), every point moves by (4, 2), so the first point ends at (5, 2).
        Bounds shift = position - firstPoint.Position;
        originPoint.Position += shift;
        firstPoint.Position += shift;
        secondPoint.Position += shift;
        center += shift;

        Recalculate();
    }

    public Layout(Layout other)
    {
        originPoint = other.originPoint.Clone();
        firstPoint = other.firstPoint.Clone();
        secondPoint = other.secondPoint.Clone();
        kind = other.kind;
        state = other.state;
        mode = other.mode;
        center = other.center;
        offset = other.offset;
        anchor = other.anchor;
        isLocked = other.isLocked;
        isHidden = other.isHidden;
        startAngle = other.startAngle;
        endAngle = other.endAngle;
        startHit = other.startHit;
        endHit = other.endHit;
        lastDistance = other.lastDistance;
        lastAngle = other.lastAngle;
        pendingEvent = other.pendingEvent;
        isDirty = other.isDirty;
        direction = other.direction;
        vectorToA = other.vectorToA;
        vectorToB = other.vectorToB;
        distanceToCenter = other.distanceToCenter;
        // New collections, so adding to or removing from the copy's set or list leaves the
        // source's alone; the items themselves are shared.
        visitedIds = new HashSet<int>(other.visitedIds);
        entries = new List<WeightedItem>(other.entries);
        count = other.count;
    }

    /// <summary>
    /// Keeps the head's place in the body's own frame, where each step turns it with the body;
    /// the side it lies on is the way the bike faces.
    /// </summary>
    private void Recalculate()
    {
        // The middle point as seen from the origin: with center (6.75, 6.04) and origin (4, 2) it
        // is (2.75, 4.04).
        offset = center - originPoint.Position;
        isValidated = true;
    }
}
