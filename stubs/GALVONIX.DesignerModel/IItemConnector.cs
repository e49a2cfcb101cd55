// Stand-in for the studio's picture model: the link between a designer item and its stored object.
using System;
namespace GALVONIX.DesignerModel
{
    public interface IItemConnector : IDisposable
    {
        VisuItem ConnectedTo { get; }
        object ConnectedBO { get; }
        Guid UIID { get; }
        Guid BOID { get; }
        void Disable();
        void Enable();
        void UpdateVisuItem();
        void UpdateFromVisuItem();
        void UpdateVisuItemOnly();
        void UpdateVisuItemTextOnly();
        void UpdateVisuItemGradientOnly();
        void UpdateVisuItemStyleOnly();
        void UpdateVisuItemHelpControlOnly();
    }
}
