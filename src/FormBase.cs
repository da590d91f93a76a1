internal class FormBase : System.Windows.Forms.Form
{
    protected FormBase()
    {
        // The base constructor runs first, so every derived form has this icon before its own
        // constructor body.
        this.Icon = ks.ejt();
    }
}
