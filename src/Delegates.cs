/// <summary>
/// A callback that takes the render settings and returns nothing.
/// </summary>
internal delegate void ItemHandler(RenderSettings settings);
