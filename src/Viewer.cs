using System;
using System.Collections.Generic;

internal sealed class LayoutEngine { }
internal sealed class RenderBuffer { }
internal sealed class ItemData { }
internal sealed class ItemModel { }
