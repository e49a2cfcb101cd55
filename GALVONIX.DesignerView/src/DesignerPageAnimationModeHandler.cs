/*
 * Switches the designer page between its editing and animation layouts when the simulation state
 * string changes. OnSimulationStateChanged acts only on a transition. On entering, it shows the
 * simulation units in slots 3 and 4, hides slots 0, 2 and 5, hooks their value-changed events and
 * starts them on the engine's simulation. On leaving, it unhooks and exits them, then restores the
 * editing layout through OnAnimationModeDisabled. The unit array is shared with the caller, so
 * whatever the slots hold at call time decides what is shown. Reset restores the editing layout
 * only.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GALVONIX.Dialogs.PictureInterfaces;
using GALVONIX.Dialogs.PictureInterfaces.Instance;
using GALVONIX.DesignerModel;
using GALVONIX.DynamicEngine;
using GALVONIX.Designer.Common;
using GALVONIX.FramePluginLibrary;

using GALVONIX.DesignerView.PluginForm.ToolSimControl;
using GALVONIX.DesignerView.PluginForm.OutputAttributeDialog;

namespace GALVONIX.DesignerView
{
  /// <summary>
  /// The event handlers for simulation handling are located here.
  /// </summary>
  public class DesignerPageAnimationModeHandler
  {

    private GALVONIX.Designer.Common.CtrlUnitDict _outputWindows;
    private GALVONIX.Designer.Common.CtrlUnitDict _toolWindows;
    /// <summary>
    /// The constructor replaces this with the caller's array. Slots 3 and 6 are read without null
    /// checks, while slots 0, 2, 4 and 5 may be null.
    /// </summary>
    private GALVONIX.Designer.Common.CtrlUnit[] _activeUnits = new GALVONIX.Designer.Common.CtrlUnit[6];
    private IComponent _component;
    private GALVONIX.DesignerView.Plugin.DesignerPageBase _page;


    public DesignerPageAnimationModeHandler(GALVONIX.Designer.Common.CtrlUnitDict outputWindows, GALVONIX.Designer.Common.CtrlUnitDict toolWindows, GALVONIX.Designer.Common.CtrlUnit[] activeUnits, IComponent component, GALVONIX.DesignerView.Plugin.DesignerPageBase page)
    {
      _outputWindows = outputWindows;
      _toolWindows = toolWindows;
      // Keeps the caller's array itself, so any slot the caller changes later is seen here.
      _activeUnits = activeUnits;
      _component = component;
      _page = page;
    }

    /// <summary>
    /// Holds the last seen state and starts false, so a first call with any string other than
    /// AnimationStr does nothing.
    /// </summary>
    bool oldState = false;
    public void OnSimulationStateChanged(string Info, System.Drawing.Image Icon)
    {
      // Only a string comparing equal to AnimationStr means animation; any other string means not
      // animating.
      bool newState = Info.CompareTo("AnimationStr") == 0;
      if (oldState != newState)
      {

        oldState = newState;
        var simControl = _activeUnits[3]._uc as DesignerSimControl;
        ElementAnimationControl elemCtrl = _activeUnits[4] != null ? _activeUnits[4]._uc as ElementAnimationControl : null;
        if (newState)
        {
          // Slot 6 must hold a DesignerAttributeControl or the cast throws, so the caller's array
          // needs at least seven slots.
          GALVONIX.DesignerView.PluginForm.OutputAttributeDialog.DesignerAttributeControl attrCtrl = (GALVONIX.DesignerView.PluginForm.OutputAttributeDialog.DesignerAttributeControl)_activeUnits[6]._uc;
          attrCtrl.View.CurrentDisplayType = AttributeDisplayType.Controlled;

          AddWindowIfExists(_toolWindows, _activeUnits[3], FrameWindowType.Tool);
          AddWindowIfExists(_toolWindows, _activeUnits[4], FrameWindowType.Tool);

          RemoveWindowIfExists(_toolWindows, _activeUnits[0], FrameWindowType.Tool);
          RemoveWindowIfExists(_toolWindows, _activeUnits[2], FrameWindowType.Tool);
          RemoveWindowIfExists(_toolWindows, _activeUnits[5], FrameWindowType.Tool);

          simControl.AnimationValueChanged += new EventHandler(simControl_AnimationValueChanged);
          if (elemCtrl != null)
            elemCtrl.AnimationValueChanged += new EventHandler(simControl_AnimationValueChanged);
        }
        else
        {
          // Removing a newly created delegate works because delegates to the same method on the
          // same instance compare equal.
          simControl.AnimationValueChanged -= new EventHandler(simControl_AnimationValueChanged);
          if (elemCtrl != null)
            elemCtrl.AnimationValueChanged -= new EventHandler(simControl_AnimationValueChanged);

          simControl.ExitSimulation();
          if (elemCtrl != null)
            elemCtrl.ExitSimulation();


          OnAnimationModeDisabled();
        }

        // Runs on both transitions, after window visibility has been set above.
        _page.ShowPanels(true);

        if (newState)
        {
          ISimulation simulation = DynEngine.Instance.Simulation;
          simControl.EnterSimulation(simulation);
          if (elemCtrl != null)
            elemCtrl.EnterSimulation(simulation);

          // Only one control is refreshed: slot 3 if it is in view, otherwise slot 4 if present
          // and in view.
          if (_activeUnits[3].IsInView)
          {
            simControl.UpdateAnimationValues();
          }
          else if (elemCtrl != null && _activeUnits[4].IsInView)
          {
            elemCtrl.UpdateAnimationValues();
          }
        }
      }
    }

    /// <summary>
    /// Shared by both controls' AnimationValueChanged events. It rebuilds the selection band only
    /// while the main form reports animation mode.
    /// </summary>
    void simControl_AnimationValueChanged(object sender, EventArgs e)
    {
      // for the buttons to select next value, 
      // make a reconstruction of selection band,
      // which is done in pressing mouse. 
      if (_page.MainForm.IsAnimationModeActive)
      {
        _page.MainForm.AssemblyPanel.StateHandler.RefreshSelectionBand();
      }
    }

    
    /// <summary>
    /// Mirrors the entering branch: shows slots 0, 2 and 5 and hides 3 and 4.
    /// </summary>
    private void OnAnimationModeDisabled()
    {
      AddWindowIfExists(_toolWindows, _activeUnits[0], FrameWindowType.Tool);
      AddWindowIfExists(_toolWindows, _activeUnits[2], FrameWindowType.Tool);
      AddWindowIfExists(_toolWindows, _activeUnits[5], FrameWindowType.Tool);

      RemoveWindowIfExists(_toolWindows, _activeUnits[3], FrameWindowType.Tool);
      RemoveWindowIfExists(_toolWindows, _activeUnits[4], FrameWindowType.Tool);
    }

    /// <summary>
    /// Changes only visibility. oldState and the event hooks stay as they are, so a later
    /// AnimationStr call while oldState is true does nothing.
    /// </summary>
    public void Reset()
    {
      OnAnimationModeDisabled();
    }

    /// <summary>
    /// Null slots are skipped, so optional units need no checks at the call sites.
    /// </summary>
    private void AddWindowIfExists(GALVONIX.Designer.Common.CtrlUnitDict dict, GALVONIX.Designer.Common.CtrlUnit unit, FrameWindowType type)
    {
      if (unit != null)
        unit.IsVisible = true;
    }

    private void RemoveWindowIfExists(GALVONIX.Designer.Common.CtrlUnitDict dict, GALVONIX.Designer.Common.CtrlUnit unit, FrameWindowType type)
    {
      if (unit != null)
        unit.IsVisible = false;
    }
  }
}
