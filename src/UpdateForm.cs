using System.Linq;

/// <summary>
/// Announces a newer release: its date, a link to it, and its text and changes.
/// </summary>
internal sealed partial class UpdateForm : FormBase
{
    internal Label dateLabel;
    internal LinkLabel releaseLink;
    internal TextBox changesBox;
    private Button closeButton;

    public UpdateForm(ReleaseNote note)
    {
        InitializeComponent();
        dateLabel.Text = note.Date.ToShortDateString();
        releaseLink.Text = note.Link;
        releaseLink.LinkClicked += (sender, e) => OpenLink(note.Link);
        changesBox.Lines = (note.Changes ?? new List<ReleaseChange>()).Select(change => change.Text).Prepend(note.Text).ToArray();
    }
}
