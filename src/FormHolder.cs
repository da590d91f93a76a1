using System.Windows.Forms;

/// <summary>
/// Keeps at most one live form and makes a new one after the old one is disposed.
/// </summary>
internal sealed class FormHolder<T> where T : Form, new()
{
    private T form;

    /// <summary>
    /// A disposed form reads as null.
    /// </summary>
    public T Instance => form != null && !form.IsDisposed ? form : null;

    /// <summary>
    /// A new form keeps the program running from its first showing until it closes, as every
    /// window does; one that is never shown keeps nothing running.
    /// </summary>
    public T GetOrCreate()
    {
        if (Instance == null)
            (form = new T()).Load += (sender, e) => Startup.Windows().Register((Form)sender);
        return form;
    }
}
