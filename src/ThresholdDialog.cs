/*
 * Ask builds the dialog, shows it modally over an owner, returns how it was closed and disposes
 * it.
 */
using System.ComponentModel;
using System.Windows.Forms;

internal sealed partial class ThresholdDialog : FormBase
{
    private IContainer components;

    private GroupBox modeGroup;

    private RadioButton yesOption;

    private RadioButton noOption;

    private CheckBox enableCheck;

    private Label valueLabel;

    private TrackBar thresholdTrack;

    private Button okButton;

    private Button cancelButton;

    private CheckBox optionCheck;

    private Panel buttonPanel;

    /// <summary>
    /// Private, so the dialog is created through Ask.
    /// </summary>
    private ThresholdDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Shows the dialog modally and returns how it was closed.
    /// </summary>
    internal static DialogResult Ask(IWin32Window owner)
    {
        using (var dialog = new ThresholdDialog())
        {
            return dialog.ShowDialog(owner);
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The component container is disposed before the form itself, and only when it was
        // created.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
