internal sealed partial class ShortcutMenuItem : System.Windows.Forms.ToolStripMenuItem
{
    private string shortcutText = string.Empty;

    public string ShortcutText { get => shortcutText; set => shortcutText = value; }

    public ShortcutMenuItem()
    {
    }

    /// <summary>
    /// After the normal painting, draws ShortcutText into the item's text rectangle with the
    /// owner's renderer. The text is right-aligned, or left-aligned for right-to-left items.
    /// Nothing is drawn when there is no owner, when DisplayStyle lacks Text, or when
    /// ShowShortcutKeys is false.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        if (this.Owner != null)
        {
            bool showShortcut;
            System.Windows.Forms.ToolStripRenderer renderer = this.Owner.Renderer;
            bool rightToLeft = this.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
            // The colour is always MenuText, whatever the item's enabled or selected state.
            System.Drawing.Color color = System.Drawing.SystemColors.MenuText;
            // Where the runtime has no such member (Mono), the item paints as a plain item.
            if (!(ReflectionHelper.GetMember(ReflectionHelper.GetMember(this, Strings.Get(1873315307)), Strings.Get(1873315312)) is System.Drawing.Rectangle textRectangle))
            {
                return;
            }
            System.Drawing.Graphics graphics = e.Graphics;
            // This is a bit test, so both Text and ImageAndText pass.
            if ((this.DisplayStyle & System.Windows.Forms.ToolStripItemDisplayStyle.Text) == System.Windows.Forms.ToolStripItemDisplayStyle.Text)
            {
                showShortcut = this.ShowShortcutKeys;
                if (!base.DesignMode)
                {
                    // Outside the designer, an item with a drop-down shows no shortcut text; in
                    // the designer it still does.
                    showShortcut = showShortcut && !this.HasDropDownItems;
                }
                if (showShortcut)
                {
                    renderer.DrawItemText(new System.Windows.Forms.ToolStripItemTextRenderEventArgs(graphics, this, this.ShortcutText, textRectangle, color, this.Font, rightToLeft ? System.Drawing.ContentAlignment.MiddleLeft : System.Drawing.ContentAlignment.MiddleRight));
                }
            }
        }
    }
}

/// <summary>
/// Reads a member of any visibility by name; null when there is none.
/// </summary>
internal static class ReflectionHelper
{
    internal static object GetMember(object target, string member)
    {
        // Only instance properties are searched, not fields. A null target or a missing property
        // gives null, and a getter that throws surfaces as TargetInvocationException.
        return target?.GetType().GetProperty(member, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.GetValue(target);
    }
}
