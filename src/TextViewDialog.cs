/*
 * A dialog that shows the given text under the given title.
 */
using System.ComponentModel;
using System.Windows.Forms;

internal sealed partial class TextViewDialog : FormBase
{
    private IContainer components;
    private TextBox textBox;

    private TextViewDialog()
    {
        InitializeComponent();
    }

    public TextViewDialog(string title, string text) : this()
    {
        Text = title;
        textBox.Text = text;
        // Puts the caret at the start with nothing selected, so the text does not open fully
        // highlighted.
        textBox.Select(0, 0);
    }

    protected override void Dispose(bool disposing)
    {
        // components is null when the designer added no components, so it is disposed only when it
        // exists and only on an explicit dispose.
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }
}
