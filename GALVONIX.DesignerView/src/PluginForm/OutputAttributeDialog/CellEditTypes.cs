/*
 * Cell edit kinds: the low bits hold one numbered type and Readonly is a high flag.
 */
using System;

namespace GALVONIX.DesignerView.PluginForm.OutputAttributeDialog
{
	[Flags]
    enum CellEditTypes: uint
    {
        Unknown = 0,
        Text = 1,
        NumericFloat = 2,
        NumericInt = 3,
        Image = 4,
        Color = 5,

        Readonly = 0x80000000,
        /// <summary>
        /// Text | Readonly is 0x80000001, and masking with TypeMask gives back 1.
        /// </summary>
        TypeMask = 0xFFFF
    }
}
