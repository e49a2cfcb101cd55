// Stand-in for the control library's shared tab settings: close-button and scroll-button placement.
namespace Infragistics.Win.UltraWinTabs
{
    public enum TabCloseButtonLocation { Default, None }
    public enum TabScrollButtons { Default, None }
}
