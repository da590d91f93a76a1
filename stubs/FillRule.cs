// Stand-in for WPF's System.Windows.Media.FillRule, which Mono does not have.
namespace System.Windows.Media
{
    internal enum FillRule
    {
        EvenOdd,
        Nonzero
    }
}
