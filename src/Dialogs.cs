using System;

internal sealed partial class ListEditorForm
{
    private void InitializeComponent() => throw new NotImplementedException();
}
