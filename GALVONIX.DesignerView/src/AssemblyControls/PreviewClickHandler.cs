/*
 * Signature for preview-click events that carry PreviewClickArgs.
 */
using System;

namespace GALVONIX.DesignerView.AssemblyControls
{
    public delegate void PreviewClickHandler(Object sender, PreviewClickArgs args);
}
