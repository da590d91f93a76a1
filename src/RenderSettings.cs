/*
 * Holds drawing settings: fourteen colours and thirty numbered options, made up of two ints, three
 * doubles, a float, a string and twenty-three flags. Each one is a property over its own private
 * field. The public constructor sets every colour and some flags, and the other options keep their
 * field initializers. The private constructor copies all of them from another instance, and
 * Enabled reads Option29, which GlRenderer's constructor passes on as its framebuffer flag.
 */
using System.Drawing;

internal sealed partial class RenderSettings
{
    /// <summary>
    /// The initializers give the defaults the public constructor does not set: Option1 is 30,
    /// Option2 1.0, Option4 2, Option5 200, Option6 0.02 and Option8 1.0. Option3, the string,
    /// stays null.
    /// </summary>
    private int intSetting1 = 30;

    private double doubleSetting1 = 1.0;

    private string graphicsPath;

    private float floatSetting = 2f;

    private int intSetting2 = 200;

    private double doubleSetting2 = 0.02;

    private double doubleSetting3 = 1.0;

    /// <summary>
    /// Color is a value type, so each field holds its own copy, and a copied instance shares no
    /// colour with its source.
    /// </summary>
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

    /// <summary>
    /// Each flag starts false; flag1 through flag23 back Option7 and then Option9 to Option30, in
    /// order.
    /// </summary>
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

    /// <summary>
    /// Sets all fourteen colours. Of the flags, only Option11, Option24 and Option25 become true;
    /// the flags set false here were false already.
    /// </summary>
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

    /// <summary>
    /// Copies all fourteen colours and all thirty options through their properties. The string in
    /// Option3 is shared by reference. The order of the assignments has no effect, since each
    /// property only stores its value.
    /// </summary>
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

    /// <summary>
    /// Every property reads and writes its field with no checks, so any value is accepted,
    /// including null for Option3.
    /// </summary>
    public Color Color1 { get => color1; set => color1 = value; }

    public Color Color2 { get => color2; set => color2 = value; }

    public Color Color3 { get => color3; set => color3 = value; }

    public Color Color4 { get => color4; set => color4 = value; }

    public Color Color5 { get => color5; set => color5 = value; }

    public Color Color6 { get => color6; set => color6 = value; }

    public Color Color7 { get => color7; set => color7 = value; }

    public Color Color8 { get => color8; set => color8 = value; }

    public Color Color9 { get => color9; set => color9 = value; }

    public Color Color10 { get => color10; set => color10 = value; }

    public Color Color11 { get => color11; set => color11 = value; }

    public Color Color12 { get => color12; set => color12 = value; }

    public Color Color13 { get => color13; set => color13 = value; }

    public Color Color14 { get => color14; set => color14 = value; }

    /// <summary>
    /// Options map to fields by declaration order, not by number: Option2 is doubleSetting1 and
    /// Option7 is flag1.
    /// </summary>
    public int Option1 { get => intSetting1; set => intSetting1 = value; }

    public double Option2 { get => doubleSetting1; set => doubleSetting1 = value; }

    public string Option3 { get => graphicsPath; set => graphicsPath = value; }

    public float Option4 { get => floatSetting; set => floatSetting = value; }

    public int Option5 { get => intSetting2; set => intSetting2 = value; }

    public double Option6 { get => doubleSetting2; set => doubleSetting2 = value; }

    public bool Option7 { get => flag1; set => flag1 = value; }

    public double Option8 { get => doubleSetting3; set => doubleSetting3 = value; }

    public bool Option9 { get => flag2; set => flag2 = value; }

    public bool Option10 { get => flag3; set => flag3 = value; }

    public bool Option11 { get => flag4; set => flag4 = value; }

    public bool Option12 { get => flag5; set => flag5 = value; }

    public bool Option13 { get => flag6; set => flag6 = value; }

    public bool Option14 { get => flag7; set => flag7 = value; }

    public bool Option15 { get => flag8; set => flag8 = value; }

    public bool Option16 { get => flag9; set => flag9 = value; }

    public bool Option17 { get => flag10; set => flag10 = value; }

    public bool Option18 { get => flag11; set => flag11 = value; }

    public bool Option19 { get => flag12; set => flag12 = value; }

    public bool Option20 { get => flag13; set => flag13 = value; }

    public bool Option21 { get => flag14; set => flag14 = value; }

    public bool Option22 { get => flag15; set => flag15 = value; }

    public bool Option23 { get => flag16; set => flag16 = value; }

    public bool Option24 { get => flag17; set => flag17 = value; }

    public bool Option25 { get => flag18; set => flag18 = value; }

    public bool Option26 { get => flag19; set => flag19 = value; }

    public bool Option27 { get => flag20; set => flag20 = value; }

    public bool Option28 { get => flag21; set => flag21 = value; }

    public bool Option29 { get => flag22; set => flag22 = value; }

    public bool Option30 { get => flag23; set => flag23 = value; }

    /// <summary>
    /// A read-only mirror of Option29, which the public constructor sets to false.
    /// </summary>
    public bool Enabled => Option29;
}
