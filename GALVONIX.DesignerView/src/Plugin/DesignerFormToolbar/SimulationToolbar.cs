/*
 * Switches the designer's assembly panel into and out of animation mode, answers state queries for
 * toolbar buttons, and opens a settings dialog for the engine's simulation. Enter and leave first
 * check the panel state's animation flag, so repeated calls do nothing.
 */
using System;
using System.Linq;
using GALVONIX.DesignerControler;
using GALVONIX.DesignerView.Plugin;
using GALVONIX.DesignerView.PluginForm.ToolSimControl;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.Plugin.DesignerFormToolbar
{
    internal class SimulationToolbar : BaseToolbar
    {
        public SimulationToolbar(DesignerForm Form)
            : base(Form)
        { }

        /// <summary>
        /// True only when at least one picture exists and the panel is both visible and in
        /// animation mode.
        /// </summary>
        public bool AnimationEnabled()
        {
            if (GALVONIX.DesignerControler.PictureManager.Instance.Count <= 0)
                return false;

            return _Form.IsAssemblyPanelVisible && _Form.AssemblyPanel.State.AnimationMode;
        }

        /// <summary>
        /// Not a plain negation of AnimationEnabled: with no pictures, both return false.
        /// </summary>
        public bool AnimationDisable()
        {
            if (GALVONIX.DesignerControler.PictureManager.Instance.Count <= 0)
                return false;
            if (_Form.IsAssemblyPanelVisible && _Form.AssemblyPanel.State.AnimationMode)
                return false;
            return true;
        }

        public void EnterAnimation()
        {
            if (_Form.AssemblyPanel.State.AnimationMode)
            {
                return;
            }
            // The form, the panel state and the frame colour switch in this order; LeaveAnimation
            // undoes them in the same order and then repaints.
            _Form.EnterAnimation();
            _Form.AssemblyPanel.StateHandler.EnableAnimationMode();
            _Form.AssemblyPanel.SetFrameColor(DesignState.Instance.Default.Picture.AnimationFrameBackColor);
        }

        public void LeaveAnimation()
        {
            if (!_Form.AssemblyPanel.State.AnimationMode)
            {
                return;
            }
            _Form.ExitAnimation();
            _Form.AssemblyPanel.StateHandler.DisableAnimationMode();
            _Form.AssemblyPanel.ResetFrameColor();
            _Form.AssemblyPanel.Invalidate(true);
        }

        internal void ShowAnimationSettings()
        {
            AnimationSettingsDialog diag = new AnimationSettingsDialog();
            diag.Open(DynEngine.Instance.Simulation);
        }

    }
}
