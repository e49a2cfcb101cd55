// Handles of the selection band whose drag moves the band's fixed edge: L the upper edge, T the left edge.
namespace GALVONIX.DesignerView.AssemblyControls
{
    internal static class TrackPointPosition
    {
        public const int L = SelectionBand.MiddelTop;
        public const int T = SelectionBand.MiddleLeft;
    }
}
