/*
 * Base for undoable drawing commands over a set of picture items. The constructor keeps only each
 * item's name and ID. DoExecute and UndoExecute look every item up again by name in the picture,
 * pass it to the subclass hook with its position in the range, and refresh it. Subclasses use that
 * position to index snapshots taken in the same order.
 */
using System;
using GALVONIX.DesignerModel;
using GALVONIX.GraphicEngine;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    abstract class DrawCommand : DesignerCommand
    {
        protected IDData[] _Range;
        protected Picture _DrawPicture;

        protected abstract bool ItemDo(PictureItem Item, int Index);
        protected abstract bool ItemUndo(PictureItem Item, int Index);

        public DrawCommand(PictureItem[] Range, Picture Draw)
        {
            _Range = new IDData[Range.Length];
            for (int i = 0; i < Range.Length; i++)
            {
                _Range[i] = new IDData(Range[i].ItemName, Range[i].ID);
            }
            _DrawPicture = Draw;
        }

        protected override bool DoExecute()
        {
            bool result = true;
            for (int i = 0; i < _Range.Length; i++)
            {
                PictureItem workItem = _DrawPicture.GetItem(_Range[i].Name);
                // The &= keeps going after a failed item, so every item is still processed and
                // refreshed; the result is false if any hook returned false.
                result &= ItemDo(workItem, i);
                workItem.RefreshItem();
            }
            return result;
        }

        protected override bool UndoExecute()
        {
            bool result = true;
            for (int i = 0; i < _Range.Length; i++)
            {
                PictureItem workItem = _DrawPicture.GetItem(_Range[i].Name);
                result &= ItemUndo(workItem, i);
                workItem.RefreshItem();
            }
            return result;
        }
    }
}
