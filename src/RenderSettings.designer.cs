using System.Drawing;

internal sealed partial class RenderSettings
{
    private int intSetting1 = 30;

    private double doubleSetting1 = 1.0;

    private string textSetting;

    private float floatSetting = 2f;

    private int intSetting2 = 200;

    private double doubleSetting2 = 0.02;

    private double doubleSetting3 = 1.0;

    private Color color1;

    private Color color2;

    private Color color3;

    private Color color4;

    private Color color5;

    private Color color6;

    private Color color7;

    private Color color8;

    private Color color9;

    private Color color10;

    private Color color11;

    private Color color12;

    private Color color13;

    private Color color14;

    private bool flag1;

    private bool flag2;

    private bool flag3;

    private bool flag4;

    private bool flag5;

    private bool flag6;

    private bool flag7;

    private bool flag8;

    private bool flag9;

    private bool flag10;

    private bool flag11;

    private bool flag12;

    private bool flag13;

    private bool flag14;

    private bool flag15;

    private bool flag16;

    private bool flag17;

    private bool flag18;

    private bool flag19;

    private bool flag20;

    private bool flag21;

    private bool flag22;

    private bool flag23;

    public RenderSettings()
    {
        Color1 = Color.Black;
        Color2 = Color.Black;
        Color3 = Color.Green;
        Color5 = Color.Red;
        Color8 = Color.Black;
        Color6 = Color.White;
        Color7 = Color.Green;
        Color9 = Color.White;
        Color11 = Color.Red;
        Color12 = Color.Red;
        Color10 = Color.Red;
        Color4 = Color.LightGray;
        Color14 = Color.Blue;
        Color13 = Color.White;
        Option11 = true;
        Option13 = false;
        Option14 = false;
        Option24 = true;
        Option25 = true;
        Option7 = false;
        Option26 = false;
        Option27 = false;
        Option29 = false;
    }

    private RenderSettings(RenderSettings source)
    {
        Color1 = source.Color1;
        Color2 = source.Color2;
        Color3 = source.Color3;
        Color4 = source.Color4;
        Color5 = source.Color5;
        Color6 = source.Color6;
        Color7 = source.Color7;
        Color8 = source.Color8;
        Color9 = source.Color9;
        Color10 = source.Color10;
        Color11 = source.Color11;
        Color12 = source.Color12;
        Color13 = source.Color13;
        Color14 = source.Color14;
        Option1 = source.Option1;
        Option3 = source.Option3;
        Option4 = source.Option4;
        Option5 = source.Option5;
        Option6 = source.Option6;
        Option8 = source.Option8;
        Option9 = source.Option9;
        Option11 = source.Option11;
        Option12 = source.Option12;
        Option13 = source.Option13;
        Option14 = source.Option14;
        Option15 = source.Option15;
        Option16 = source.Option16;
        Option17 = source.Option17;
        Option18 = source.Option18;
        Option19 = source.Option19;
        Option20 = source.Option20;
        Option21 = source.Option21;
        Option22 = source.Option22;
        Option24 = source.Option24;
        Option23 = source.Option23;
        Option28 = source.Option28;
        Option2 = source.Option2;
        Option10 = source.Option10;
        Option25 = source.Option25;
        Option7 = source.Option7;
        Option26 = source.Option26;
        Option27 = source.Option27;
        Option29 = source.Option29;
        Option30 = source.Option30;
    }
}
