/*
 * Changes the font of text graphics in the selected items, applying only the parts (style, size,
 * name) chosen by the FontChanges flags in the drawing defaults, and restores the captured fonts
 * on undo. The constructor snapshots each text graphic's SolidFont per item and graphic position;
 * non-text graphics leave a null slot. ItemDo reads the flags when it executes, not at
 * construction, and ItemUndo rebuilds a font attribute from each snapshot.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using System.Drawing;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using TextItem = GALVONIX.GraphicEngine.TextItem;
    using Picture = GALVONIX.DesignerModel.Picture;
    class DrawFontCommand : DrawCommand
    {
        /// <summary>
        /// Source of the new values: only its Style, Size or Name is used, depending on the flags.
        /// </summary>
        protected Font _NewInfo;
        protected Font[][] _OldInfo;

        public DrawFontCommand(Font NewInfo, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_DrawFontCommand_Name;
            Comment = ConfigStrings.DrawCommand_DrawFontCommand_Comment;

            _NewInfo = NewInfo;
            _OldInfo = new Font[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldInfo[i] = new Font[Range[i].Graphic.Length];               
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                    TextItem textItem = Range[i].Graphic[j] as TextItem;
                    if (textItem != null)
                    {
                        _OldInfo[i][j] = textItem.Font.SolidFont;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the new style from the current one. Bits whose flag is set in fontChanges are
        /// cleared first, then every bit of the new font's style is ORed in, and the current name
        /// and size are kept. Example: current Bold|Italic, fontChanges with the Bold bit, new
        /// style Underline gives Italic|Underline; with no such bit set in fontChanges the result
        /// would be Bold|Italic|Underline, since OR can only add bits.
        /// </summary>
        private SolidFontAttribute GetFontStyle(Font font, uint fontChanges)
        {
            //Gegebenen Schriftstil uebernehmen.
            FontStyle style = font.Style;

            //FontStyle.Bold ausblenden, wenn Aenderung anstehen.
            if ((fontChanges & (uint)FontStyle.Bold) != 0)
            {
                style &= ~FontStyle.Bold;
            }

            //FontStyle.Italic ausblenden, wenn Aenderung anstehen.
            if ((fontChanges & (uint)FontStyle.Italic) != 0)
            {
                style &= ~FontStyle.Italic;
            }

            //FontStyle.Underline ausblenden, wenn Aenderung anstehen.
            if ((fontChanges & (uint)FontStyle.Underline) != 0)
            {
                style &= ~FontStyle.Underline;
            }

            //FontStyle.Strikeout ausblenden, wenn Aenderung anstehen.
            if ((fontChanges & (uint)FontStyle.Strikeout) != 0)
            {
                style &= ~FontStyle.Strikeout;
            }

            //Bisheriger Font-Style mit neuem Font-Style kombinieren.
            //ODER-Verknuepfung wirkt nur auf 1-Bits.
            //Da bei den FontStyles die ausgeblendeten 1-Bits wieder zurueck gesetzt werden.
            style |= _NewInfo.Style;

            return new SolidFontAttribute(font.Name, font.Size, style);
        }

        /// <summary>
        /// Called once per item by DrawCommand.DoExecute; non-text graphics are skipped.
        /// </summary>
        protected override bool ItemDo(PictureItem Item, int Index)
        {
            //letzte verwendeten FontChanges abholen.
            TextFontChanges ChangeType = DesignState.Instance.Default.Drawing.FontChanges;

            //Alle Daten auf der Zeile setzen
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                TextItem dummyText = Item.Graphic[i] as TextItem;

                if (dummyText != null)
                {

                    // Each flag is tested with == against itself, so combined values such as
                    // StyleSize or All run several of the blocks below, in the order style, size,
                    // name.
                    if ((ChangeType & TextFontChanges.Style) == TextFontChanges.Style)
                    {
                        //alte Font-Daten uebernehmen.
                        Font curFont = dummyText.Font.SolidFont;

                        //neuen Font-Style aus setting holen 
                        //und mit alten Informationen verknuepfen.
                        dummyText.UpdateFont(GetFontStyle(curFont, (uint)ChangeType));
                    }


                    // Reads the font again instead of reusing the one from the style step, so this
                    // step builds on whatever the text holds after that update.
                    if ((ChangeType & TextFontChanges.Size) == TextFontChanges.Size)
                    {
                        
                        //alte Font-Daten uebernehmen.
                        Font curFont = dummyText.Font.SolidFont;

                        //neue Font-Groesse uebernehmen.
                        SolidFontAttribute newFontAttributes = new SolidFontAttribute(curFont.Name, 
                            _NewInfo.Size, curFont.Style);

                        dummyText.UpdateFont(newFontAttributes);

                    }
                     
                    if ((ChangeType & TextFontChanges.Font) == TextFontChanges.Font)
                    {
                       
                            //alte Font-Daten uebernehmen.
                            Font curFont = dummyText.Font.SolidFont;

                            //neuen Font-Namen uebernehmen.
                            SolidFontAttribute newFontAttributes = new SolidFontAttribute(_NewInfo.Name, 
                                curFont.Size, curFont.Style);

                            dummyText.UpdateFont(newFontAttributes);

                    }
                      
                }

            }

            return true;
        }

        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            //Alle Daten auf der Zeile setzen
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                TextItem dummyText = Item.Graphic[i] as TextItem;

                if (dummyText != null)
                {
                    // Index and i select the font captured for this graphic when the command was
                    // built, so undo restores name, size and style together, whichever flags
                    // ItemDo applied.
                    Font dummyFont = _OldInfo[Index][i];

                    // Neue SoliodFont-Attribute erzeugen.
                    SolidFontAttribute newFont = new SolidFontAttribute(dummyFont.Name, dummyFont.Size, dummyFont.Style);

                    //SolidFontAttibute in den FontAttribute des Textes laden.
                    dummyText.UpdateFont(newFont);
                }
                
            }

            return true;
        }

    }
}
