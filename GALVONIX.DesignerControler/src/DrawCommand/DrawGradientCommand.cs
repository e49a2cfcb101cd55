/*
 * Applies one gradient to all graphics of the selected items and puts back each graphic's former
 * gradient on undo. The constructor records a GradientBaseInfo holding the gradient's ID for each
 * item and graphic position, or leaves null for graphics without a gradient. ItemDo passes only
 * the new info's GradientID to UpdateGradient.
 */
using System;
using GALVONIX.GraphicEngine;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler.Properties;

namespace GALVONIX.DesignerControler.DrawCommand
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class DrawGradientCommand : DrawCommand
    {
        /// <summary>
        /// Only its GradientID is read by this command.
        /// </summary>
        protected GradientBaseInfo _NewInfo;
        protected GradientBaseInfo[][] _OldInfo;

        public DrawGradientCommand(GradientBaseInfo NewInfo, PictureItem[] Range, Picture Draw)
            : base(Range, Draw)
        {
            Name = ConfigStrings.DrawCommand_DrawGradientCommand_Name;
            Comment = ConfigStrings.DrawCommand_DrawGradientCommand_Comment;

            _NewInfo = NewInfo;
            _OldInfo = new GradientBaseInfo[Range.Length][];

            for (int i = 0; i < Range.Length; i++)
            {
                _OldInfo[i] = new GradientBaseInfo[Range[i].Graphic.Length];
                for (int j = 0; j < Range[i].Graphic.Length; j++)
                {
                  GradientAttribute gradientAttribute = Range[i].Graphic[j].Gradient;
                          

                    if (gradientAttribute != null)
                    {
                        // Only the gradient ID is kept for undo, wrapped in a new
                        // GradientBaseInfo.
                        _OldInfo[i][j] =new GradientBaseInfo(gradientAttribute.GradientID);
                    }


                }
            }

        }

        protected override bool ItemDo(PictureItem Item, int Index)
        {
            // The whole graphic collection is updated in one call, whereas undo restores graphic
            // by graphic.
            Item.Graphic.UpdateGradient(_NewInfo.GradientID);

            return true;
        }

        protected override bool ItemUndo(PictureItem Item, int Index)
        {
            for (int i = 0; i < Item.Graphic.Length; i++)
            {
                GradientAttribute gradientAttribute = Item.Graphic[i].Gradient;

                // Only graphics that have a gradient now and had one at snapshot time
                // are restored.
                if (gradientAttribute != null && _OldInfo[Index][i] != null)
                {
                    Item.Graphic[i].UpdateGradient(_OldInfo[Index][i].GradientID);
                }

            }
            return true;
        }
    }
}
