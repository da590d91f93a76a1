using System;
using System.Collections.Generic;
using System.Linq;

internal sealed partial class Battle
{
    // Units are the level's, seconds and radians; y points down.
    private const double Gravity = 10d;
    private const double BodyMass = 2d;
    private const double BodyInertia = 1d;
    private const double WheelMass = 1d;
    private const double WheelRadius = 0.4d;
    private const double HeadRadius = 0.24d;
    private const double Stiffness = 300d;
    private const double Damping = 20d;
    private const double Throttle = 150d;
    private const double MaxSpin = 30d;
    private const double Rotation = 12d;

    /// <summary>
    /// The ground is every edge of the polygons that are not grass, closing edges included; the
    /// bike starts at the start object.
    /// </summary>
    private void Build(List<Region> regions, List<ChartItem> items, IRangeCalculator calculator)
    {
        rangeCalculator = calculator;
        var edges = new List<Segment2>();
        foreach (Region region in regions.Where(region => !region.Grass && region.Parts.Count > 1))
        {
            List<Bounds> points = region.EnumerateClosed().ToList();
            for (int i = 1; i < points.Count; i++)
            {
                edges.Add(new Segment2(points[i - 1], points[i]));
            }
        }
        calculator.ApplyWeights(edges, 1d);
        board = new Board(items.Select((item, i) => new IndexedItem(i, item)).ToList());
        position = items.Where(item => item.Kind == LayerMode.Start).Select(item => item.GetPosition()).FirstOrDefault();
    }

    public Layout CreateInitialState() => new Layout(position);

    internal bool IsFinished => finished;

    /// <summary>
    /// One step of dt: gravity, the springs that hold the wheels at the body, the keys, the
    /// wheels rolling on the ground, the head, then the objects touched. The turn key flips the
    /// head's side once per press; the wheel behind the head is the driven one.
    /// </summary>
    internal void Step(Layout layout, KeyboardSettings keys, Direction dt)
    {
        double seconds = dt.ToSeconds();
        Cell body = layout.originPoint;
        bool turn = KeyboardNative.IsKeyDown(keys.dsq);
        if (turn && !layout.isLocked)
        {
            layout.offset = new Bounds(-layout.offset.X, layout.offset.Y);
        }
        layout.isLocked = turn;
        double facing = Math.Sign(layout.offset.X);
        Cell rear = layout.vectorToA.X * facing < 0 ? layout.firstPoint : layout.secondPoint;
        if (KeyboardNative.IsKeyDown(keys.dsk) && rear.Spin * facing < MaxSpin)
        {
            rear.Spin += facing * Throttle * seconds;
        }
        body.Spin += ((KeyboardNative.IsKeyDown(keys.dso) ? 1 : 0) - (KeyboardNative.IsKeyDown(keys.dsn) ? 1 : 0)) * Rotation * seconds;
        body.Velocity += new Bounds(0d, Gravity * seconds);
        foreach ((Cell wheel, Bounds rest) in new[] { (layout.firstPoint, layout.vectorToA), (layout.secondPoint, layout.vectorToB) })
        {
            Bounds arm = rest.Rotated(body.Angle);
            Bounds force = (body.Position + arm - wheel.Position) * Stiffness + (body.Velocity + arm.Perpendicular() * body.Spin - wheel.Velocity) * Damping;
            wheel.Velocity += force * (seconds / WheelMass) + new Bounds(0d, Gravity * seconds);
            body.Velocity -= force * (seconds / BodyMass);
            body.Spin -= arm.Cross(force) * seconds / BodyInertia;
            if (KeyboardNative.IsKeyDown(keys.dsl))
            {
                wheel.Spin = body.Spin;
            }
        }
        foreach (Cell cell in new[] { body, layout.firstPoint, layout.secondPoint })
        {
            cell.Position += cell.Velocity * seconds;
            cell.Angle += cell.Spin * seconds;
        }
        foreach (Cell wheel in new[] { layout.firstPoint, layout.secondPoint })
        {
            (Bounds? first, Bounds? second) = rangeCalculator.ComputeBounds(wheel.Position, WheelRadius);
            Touch(wheel, first);
            Touch(wheel, second);
        }
        layout.center = body.Position + layout.offset.Rotated(body.Angle);
        if (rangeCalculator.ComputeBounds(layout.center, HeadRadius).Item1.HasValue)
        {
            finished = true;
        }
        foreach (IndexedItem indexed in board.Items.Where(indexed => !layout.visitedIds.Contains(indexed.Index)))
        {
            Bounds place = indexed.Item.GetPosition();
            if (new[] { layout.center, layout.firstPoint.Position, layout.secondPoint.Position }.Any(point => (point - place).Length() < radius))
            {
                events.Enqueue(new ProjectileEvent(indexed));
            }
        }
        while (events.Count > 0)
        {
            IndexedItem touched = ((ProjectileEvent)events.Dequeue()).Payload;
            if (touched.Item.Kind == LayerMode.Apple)
            {
                layout.visitedIds.Add(touched.Index);
                layout.count++;
            }
            else if (touched.Item.Kind == LayerMode.Killer)
            {
                finished = true;
            }
            else if (touched.Item.Kind == LayerMode.Flower && layout.count == board.Apples)
            {
                layout.kind = ShapeKind.Finished;
                finished = true;
            }
        }
        layout.direction = new Direction(++step * dt.Value);
    }

    /// <summary>
    /// A wheel closer to a ground point than its radius is pushed out, stops moving into the
    /// ground and rolls: the impulse that ends its slip along the ground is shared between its
    /// speed and its spin (a disc, inertia m r²/2).
    /// </summary>
    private static void Touch(Cell wheel, Bounds? point)
    {
        Bounds away = wheel.Position - point.GetValueOrDefault();
        if (point == null || away.Length() >= WheelRadius)
        {
            return;
        }
        Bounds normal = away.Normalized();
        wheel.Position += normal * (WheelRadius - away.Length());
        wheel.Velocity -= normal * Math.Min(wheel.Velocity.Dot(normal), 0d);
        Bounds along = normal.Perpendicular();
        double slip = wheel.Velocity.Dot(along) - WheelRadius * wheel.Spin;
        wheel.Velocity -= along * (slip / 3d);
        wheel.Spin += 2d * slip / (3d * WheelRadius);
    }
}
