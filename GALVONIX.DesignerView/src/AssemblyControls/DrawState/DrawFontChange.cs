/*
 * Keeps the default text font in step with the selected items and pushes a changed default font
 * back to every one of them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using GALVONIX.DesignerControler;
using GALVONIX.GraphicEngine;
using ADD = GALVONIX.DesignerControler;
using static GALVONIX.DesignerView.AssemblyControls.AssemblyState.PictureAssemblyState;

namespace GALVONIX.DesignerView.AssemblyControls.DrawState
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    /// <summary>
    /// Font Attribute Changes while drawing
    /// </summary>
    internal class DrawFontChange : DrawAttributeChange
    {
        public DrawFontChange() { }

        /// <summary>
        /// Takes the font of the first text item in the range; if a later text item has a different
        /// style, it falls back to the same family and point size in Regular. Items whose first
        /// graphic is not text are skipped, and with no text item the default stays unchanged.
        /// </summary>
        protected override void SetFromSelection()
        {
            Font selectionFont = null;
            for (int i = 0; i < _Range.Length; i++)
            {
                TextItem textItem = _Range[i].Graphic[0] as TextItem;
                if (textItem != null)
                {
                    if (selectionFont == null)
                        selectionFont = textItem.Font.SolidFont;
                    else if (selectionFont.Style != textItem.Font.SolidFont.Style)
                        selectionFont = new Font(selectionFont.FontFamily, selectionFont.SizeInPoints, FontStyle.Regular);
                }
            }
            if (selectionFont != null)
                DesignState.Instance.Default.Drawing.TextFont = selectionFont;
        }

        protected override void PropertyChanged(PropertyChangedEventArgs e)
        {
            // Only a TextFont change is acted on, applying the default font to every item in the
            // range.
            if (e.PropertyName == "TextFont")
            {
                ADD.PictureItemManager.Instance.SetFont(this._Range, DesignState.Instance.Default.Drawing.TextFont);
            }
        }

    }
}
