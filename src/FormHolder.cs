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
    /// A new form keeps the program running while it is open, as every window does.
    /// </summary>
    public T GetOrCreate()
    {
        if (Instance == null)
            Startup.bip().cmj(form = new T());
        return form;
    }
}
