/*
 * Contract for a three-button radio group whose chosen AnimationFlag is held in Value, with a
 * settable image for each button.
 */
using System.Drawing;

using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
    public interface IRadioButtonGroup
    {
        AnimationFlag Value { get; set;}
        Image FirstRadioButtonImage { get; set; }
        Image SecondRadioButtonImage { get; set; }
        Image ThirdRadioButtonImage { get; set; }
    }
}
