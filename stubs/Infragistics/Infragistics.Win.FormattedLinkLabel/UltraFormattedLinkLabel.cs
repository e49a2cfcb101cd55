// Stand-in for the control library's formatted link label: a label whose value is its text.
namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedLinkLabel : Infragistics.Win.Misc.UltraLabel
    {
        public object Value { get => Text; set => Text = value?.ToString() ?? string.Empty; }
    }
}
