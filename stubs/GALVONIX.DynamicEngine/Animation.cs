// Stand-in for the studio's dynamic engine: the animation kinds and the simulation values of animation mode.
using System;
using System.Collections.Generic;
namespace GALVONIX.DynamicEngine
{
    public enum AnimationFlag
    {
        None, Normal, IdentOne, Blink, User, Disabled, Max, Active, Inactive, Pressed
    }
    public enum AnimationType
    {
        Show, Zoom, Size, Move, Rotate, FillColor, LineColor, ColorSwell, Blink, Sign, Text, ActiveFNC, InactiveFNC, ButtonSate, InputValue,
        ButtonStateConnectVisible, SystemObjectSign, CounterFillCW, CounterFillCCW, Pan, PanH, PanV, Periodic, PeriodicI, Fade, Grow, GrowH, GrowV, Tumble, TumbleH
    }
    public interface IAnimationData
    {
        bool BoolValue { get; set; }
        double NumValue { get; set; }
        string StringValue { get; set; }
        int CurrentUserLevel { get; set; }
        void SetAnimate(AnimationType type, AnimationFlag flag);
        AnimationFlag GetAnimate(AnimationType type);
        void SetValuesToItems();
    }
    public interface ISimulation
    {
        IAnimationData GetCommonSimulation();
        void Enter(DesignerModel.Picture picture, Action<DesignerModel.PictureItem[]> redraw, DesignerModel.Picture template);
        void Exit(DesignerModel.Picture picture, DesignerModel.Picture template);
    }
    internal class Simulation : ISimulation, IAnimationData
    {
        private readonly Dictionary<AnimationType, AnimationFlag> _Flags = new Dictionary<AnimationType, AnimationFlag>();
        private DesignerModel.Picture _Picture;
        private Action<DesignerModel.PictureItem[]> _Redraw;
        public event EventHandler ValuesChanged;
        public bool BoolValue { get; set; }
        public double NumValue { get; set; }
        public string StringValue { get; set; } = "";
        public int CurrentUserLevel { get; set; }
        public IAnimationData GetCommonSimulation() => this;
        public void SetAnimate(AnimationType type, AnimationFlag flag) => _Flags[type] = flag;
        public AnimationFlag GetAnimate(AnimationType type) => _Flags.TryGetValue(type, out AnimationFlag f) ? f : AnimationFlag.None;
        public void SetValuesToItems()
        {
            ValuesChanged?.Invoke(this, EventArgs.Empty);
            if (_Picture != null)
                _Redraw?.Invoke(_Picture.Items);
        }
        public void Enter(DesignerModel.Picture picture, Action<DesignerModel.PictureItem[]> redraw, DesignerModel.Picture template)
        {
            _Picture = picture;
            _Redraw = redraw;
        }
        public void Exit(DesignerModel.Picture picture, DesignerModel.Picture template)
        {
            if (_Picture == picture)
            {
                _Picture = null;
                _Redraw = null;
            }
        }
    }
}
