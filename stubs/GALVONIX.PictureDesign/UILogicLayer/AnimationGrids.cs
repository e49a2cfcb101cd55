// Stand-in for the studio's animation grids: the simulation's common values and its per-animation settings, edited in a grid.
using System;
using System.Linq;
using System.Windows.Forms;
using GALVONIX.Controls.Base.Row;
using GALVONIX.Controls.Grid;
using GALVONIX.DynamicEngine;
namespace GALVONIX.PictureDesign.UILogicLayer.Controls
{
    public abstract class AnimationGridBase : UserControl
    {
        protected IAnimationData _Data;
        protected AnimationGridBase()
        {
            Controls.Add(GridView);
            GridView.AfterCellUpdate += (s, e) => _Data?.SetValuesToItems();
        }
        public GALVONIXGrid GridView { get; } = new GALVONIXGrid { Dock = DockStyle.Fill };
        public void EnterSimulation(ISimulation simulation)
        {
            _Data = simulation?.GetCommonSimulation();
            Activate();
        }
        public void ExitSimulation()
        {
            _Data = null;
            GridView.Clear();
        }
        public void Activate()
        {
            GridView.Clear();
            if (_Data != null)
                GridView.AddRow(CreateRows());
        }
        public void Deactivate() => GridView.GridView.EndEdit();
        protected abstract GALVONIXRow[] CreateRows();
    }
    public class AnimationGroupGrid : AnimationGridBase
    {
        protected override GALVONIXRow[] CreateRows() => typeof(IAnimationData).GetProperties().Select(p => GridRows.PropertyRow(null, _Data, p)).ToArray();
    }
    public class AnimationSettingsGrid : AnimationGridBase
    {
        protected override GALVONIXRow[] CreateRows() => Enum.GetValues(typeof(AnimationType)).Cast<AnimationType>()
            .Select(t => GridRows.ValueRow(null, t.ToString(), () => _Data.GetAnimate(t), v => _Data.SetAnimate(t, (AnimationFlag)Enum.Parse(typeof(AnimationFlag), Convert.ToString(v), true)))).ToArray();
    }
}
