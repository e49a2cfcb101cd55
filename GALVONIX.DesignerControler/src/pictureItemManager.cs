using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using GALVONIX.Common.BusinessObjects;
using GALVONIX.Common.Utilities;
using GALVONIX.DesignerModel;

using GALVONIX.GraphicEngine;
using GALVONIX.DesignerControler.DrawCommand;

namespace GALVONIX.DesignerControler
{
    /// <summary>
    /// This is an object that manages all of the type of picture items.
    /// singleton
    /// </summary>
    public class PictureItemManager
    {
        #region Public Members
        /// <summary>
        /// This is an object that manages all of the type of picture items.
        /// singleton
        /// </summary>
        public static PictureItemManager Instance { get { return _Instance; } }

        /// <summary>
        /// This method sets the forecolor of the item.
        /// </summary>
        public bool SetForegroundColor(PictureItem Item, Guid ForegroundID)
        {
            // Each single-item overload wraps the item in a one-element array. Single-item and
            // range changes therefore go through the same command path.
            return SetForegroundColor(new PictureItem[] { Item }, ForegroundID);
        }

        /// <summary>
        /// This method sets the forecolor of the item.
        /// </summary>
        public bool SetForegroundColor(PictureItem[] Range, Guid ForegroundID)
        {
            // Runs as one undoable command on the active picture. The returned bool is whatever
            // UndoRedo.ExecuteCommand reports.
            return UndoRedo.ExecuteCommand(new ForeColorCommand
                (ForegroundID, Range, PictureManager.Instance.ActivePicture));
        }

        /// <summary>
        /// This method sets the backcolor of the item.
        /// </summary>
        public bool SetBackgroundColor(PictureItem Item, Guid BackgroundID)
        {
            return SetBackgroundColor(new PictureItem[] { Item }, BackgroundID);
        }

        /// <summary>
        /// This method sets the back color of the item.
        /// </summary>
        public bool SetBackgroundColor(PictureItem[] Range, Guid BackgroundID)
        {
            return UndoRedo.ExecuteCommand(new BackColorCommand
                ( BackgroundID, Range, PictureManager.Instance.ActivePicture));
        }
        /// <summary>
        /// This method sets the pencolor of the item.
        /// </summary>
        public bool SetPenColor(PictureItem Item, Guid PenColorID)
        {
            return SetPenColor(new PictureItem[] { Item }, PenColorID);
        }

        /// <summary>
        /// This method sets the pen color of the item.
        /// </summary>
        public bool SetPenColor(PictureItem[] Range, Guid PenColorID)
        {
            return UndoRedo.ExecuteCommand(new PenColorCommand(
                 PenColorID, Range, PictureManager.Instance.ActivePicture));
        }
        /// <summary>
        /// This method sets the line width of the item.
        /// </summary>
        public bool SetPenWidth(PictureItem Item, int PenWidth)
        {
            return SetPenWidth(new PictureItem[] { Item }, PenWidth);
        }

        /// <summary>
        /// This method sets the line width of the item.
        /// </summary>
        public bool SetPenWidth(PictureItem[] Range, int PenWidth)
        {
            return UndoRedo.ExecuteCommand(new PenWidthCommand(
                PenWidth, Range, PictureManager.Instance.ActivePicture));
        }

        /// <summary>
        /// This method sets the corner size of the item.
        /// </summary>
        public bool SetCornerSize(PictureItem Item, int CornerSize)
        {
            return SetCornerSize(new PictureItem[] { Item }, CornerSize);
        }

        /// <summary>
        /// This method sets the corner size of the item.
        /// </summary>
        public bool SetCornerSize(PictureItem[] Range, int CornerSize)
        {
            return UndoRedo.ExecuteCommand(new CornerSizeCommand(CornerSize, 
                Range, PictureManager.Instance.ActivePicture));
        }

        /// <summary>
        /// This method sets the pen style of the item.
        /// </summary>
        public bool SetPenStyle(PictureItem Item, System.Drawing.Drawing2D.DashStyle PenStyle)
        {
            return SetPenStyle(new PictureItem[] { Item }, PenStyle);
        }

        /// <summary>
        /// This method sets the pen style of the item.
        /// </summary>
        public bool SetPenStyle(PictureItem[] Range, System.Drawing.Drawing2D.DashStyle PenStyle)
        {
            return UndoRedo.ExecuteCommand(new PenStyleCommand
                ( PenStyle, Range, PictureManager.Instance.ActivePicture));
        }
        /// <summary>
        /// This method sets the start cap style of the item.
        /// </summary>
        public bool SetStartCap(PictureItem Item, System.Drawing.Drawing2D.LineCap CapStyle)
        {
            return SetStartCap(new PictureItem[] { Item }, CapStyle);
        }

        /// <summary>
        /// This method sets the start cap style of the item.
        /// </summary>
        public bool SetStartCap(PictureItem[] Range, System.Drawing.Drawing2D.LineCap CapStyle)
        {
            
            return UndoRedo.ExecuteCommand(new StartCapCommand(CapStyle, 
                Range, PictureManager.Instance.ActivePicture));
        }

        /// <summary>
        /// This method sets the endcap style of the item.
        /// </summary>
        public bool SetEndCap(PictureItem Item, System.Drawing.Drawing2D.LineCap CapStyle)
        {
            return SetEndCap(new PictureItem[] { Item }, CapStyle);
        }

        /// <summary>
        /// This method sets the endcap style of the item.
        /// </summary>
        public bool SetEndCap(PictureItem[] Range, System.Drawing.Drawing2D.LineCap CapStyle)
        {
            return UndoRedo.ExecuteCommand(new EndCapCommand(CapStyle,
                Range, PictureManager.Instance.ActivePicture));
        }


        /// <summary>
        /// This method sets the brush of the item.
        /// </summary>
        public bool SetBrush(PictureItem Item, BrushInfo Info)
        {
            return SetBrush(new PictureItem[] { Item }, Info);
        }

        /// <summary>
        /// This method sets the brush of the item.
        /// </summary>
        public bool SetBrush(PictureItem[] Range, BrushInfo Info)
        {
            return UndoRedo.ExecuteCommand(new DrawBrushCommand(
                Info, Range, PictureManager.Instance.ActivePicture));
        }

        /// <summary>
        /// This method sets the sets the Font for the item.
        /// </summary>
        public bool SetFont(PictureItem Item, Font Font)
        {
            return SetFont(new PictureItem[] { Item }, Font);
        }

        /// <summary>
        /// This method sets the Font for the item.
        /// </summary>
        /// <param name="Font">The desired Fonts</param>
        /// <returns>The method successfully set the Font for the specified picture items</returns>
        public bool SetFont(PictureItem[] Range, Font Font)
        {
            return UndoRedo.ExecuteCommand(new DrawFontCommand(
                Font, Range, PictureManager.Instance.ActivePicture));
        }

        /// <summary>
        /// This method sets the sets the fill for the item.
        /// </summary>
        public bool SetFillArt(PictureItem Item, FillStyle Art)
        {
            return SetFillArt(new PictureItem[] { Item }, Art);
        }

        /// <summary>
        /// This begins an undo command buffer
        /// </summary>
        public void BeginCommand()
        {
            // Must be paired with EndCommand. Commands issued between the two calls are recorded
            // together as one undo group.
            UndoRedo.Instance.AddBegin();
        }

        /// <summary>
        /// This method ends an undo command buffer
        /// </summary>
        public void EndCommand()
        {
            UndoRedo.Instance.AddEnd();
        }

        /// <summary>
        /// This method sets the fill for the item.
        /// </summary>
        public bool SetFillArt(PictureItem[] Range, FillStyle Art)
        {
            // Sentinel colour ID passed in place of a real colour ID. SetFillArt's own comments
            // describe it as transparent.
            Guid BlankID = new Guid(0x1, 0, 0, 0, 0x11, 0, 0, 0, 0, 0, 0);

            // Initialize Pen
            Guid PenID = DesignState.Instance.Default.Drawing.PenColorID;

            // Initialize the Foreground color
            Guid FrontID = DesignState.Instance.Default.Drawing.ForeColorID;

            // Initialize the background Color
            Guid BackID = DesignState.Instance.Default.Drawing.BackColorID;

            // Initialize the default gradient
            GradientBaseInfo CGradient = new GradientBaseInfo
                (DesignState.Instance.Default.Drawing.CGradient.ID);
            // A GradientBaseInfo built with no arguments is what the presets pass to remove any
            // gradient.
            GradientBaseInfo None = new GradientBaseInfo();


            // The pen, fore, back and gradient commands below are bracketed in one undo group, so
            // a single undo reverts the whole fill preset.
            UndoRedo.Instance.AddBegin();

            // Each preset always sets all four properties, so nothing left over from an earlier
            // fill survives. Any FillStyle without a case here adds an empty group.
            switch (Art)
            {
                case FillStyle.None:

                    // Set the default pen color
                    SetPenColor (Range, PenID);

                    // Specify the color
                    SetForegroundColor (Range, BlankID);

                    // Specify the color
                    SetBackgroundColor (Range, BlankID);

                    // Remove the gradient
                    SetColorGradient (Range, None);

                    break;
                case FillStyle.Solid:

                    // Set the default pen color
                    SetPenColor (Range, PenID);

                    // Set the foreground color
                    SetForegroundColor (Range, FrontID);

                    // Set the background color
                    SetBackgroundColor (Range, BackID);

                    // Remove the gradient
                    SetColorGradient (Range, None);

                    break;

                // The hatched presets blank the pen. The other presets restore the default pen
                // colour.
                case FillStyle.HatchedSolid:

                    // Set the pen transparent
                    SetPenColor (Range, BlankID);

                    // Set the Foreground color
                    SetForegroundColor (Range, FrontID);

                    // Set the background color
                    SetBackgroundColor (Range, BackID);

                    // Remove the gradient
                    SetColorGradient (Range, None);

                    break;
                // Fore and back colours are blanked so that only the default gradient from
                // DesignState is shown.
                case FillStyle.Gradient:

                    // Set the default pen color
                    SetPenColor (Range, PenID);

                    // Set the foreground color transparent
                    SetForegroundColor (Range, BlankID);

                    // Set the background color transparent
                    SetBackgroundColor (Range, BlankID);

                    // Add the default gradient
                    SetColorGradient (Range, CGradient);

                    break;

                case FillStyle.HatchedGradient:

                    // Set the pen transparent
                    SetPenColor (Range, BlankID);

                    // Set the foreground color transparent
                    SetForegroundColor(Range, BlankID);

                    // Set the background color transparent
                    SetBackgroundColor(Range, BlankID);

                    // Add the default gradient
                    SetColorGradient(Range, CGradient);

                    break;
            }

            // Closes the group that was opened above. It is reached for every FillStyle value,
            // because no case returns early.
            UndoRedo.Instance.AddEnd();
            // Always returns false, whatever the sub-commands report.
            return false;
        }

        /// <summary>
        /// This method sets the sets the Text/Task for the item.
        /// </summary>
        public bool SetText(PictureItem Item, string Text)
        {
            // Always returns false and changes nothing.
            return false;
        }

        #region Gradient Management
        /// <summary>
        /// This method sets the Color Gradient for the item.
        /// </summary>
        public bool SetColorGradient(PictureItem Item, GradientBaseInfo Info)
        {
            return SetColorGradient(new PictureItem[] { Item }, Info);
        }

        /// <summary>
        /// This method sets the DrawGradient assigned to this shape
        /// </summary>
        /// <param name="Info">The GradientInfo to set</param>
        /// <returns>The command was executed and the Gradient was set.</returns>
        public bool SetColorGradient(PictureItem[] Range, GradientBaseInfo Info)
        {
            // The Info instance is passed to the command as it is. The fill presets hand over
            // their freshly built GradientBaseInfo objects here.
            return UndoRedo.ExecuteCommand(new DrawGradientCommand(
                Info, Range, PictureManager.Instance.ActivePicture));
        }
        #endregion

        #endregion

        #region Protected Members
        /// <summary>
        /// Created when the class is initialized. Instance only returns this field, and the class
        /// declares no constructor, so the compiler's public default constructor still exists.
        /// </summary>
        protected static PictureItemManager _Instance = new PictureItemManager();
        #endregion
    }
}
