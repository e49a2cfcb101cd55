/*
 * Routes picture attribute changes to the assembly panel of one designer form. Before-update
 * handlers check a new picture ID and push size, back color and back image to the panel. Other
 * attributes are simply accepted. After-update handlers re-run CheckPictureOutState after a resize
 * and retitle the form after a rename. The after-set handler on the generic items refreshes the
 * changed items while the picture is on screen and raises PictureUpdate for listeners.
 */
using System;
using System.Collections.Generic;
using GALVONIX.DesignerModel;
using GALVONIX.DesignerModel.ItemEvents;
using System.Drawing;
using GALVONIX.DesignerControler;

namespace GALVONIX.DesignerView.Plugin
{
    using Picture = GALVONIX.DesignerModel.Picture;
    class PictureAttributeHandler : AttributeHandler
    {
        public PictureAttributeHandler(DesignerForm Form)
            : base(Form)
        {
        }
        public delegate void ItemChanged(Picture InPicture, SetAction Action);
        public event ItemChanged PictureUpdate;

        protected override void InitializeMap()
        {
            // One delegate instance is shared by every attribute that is accepted without any side
            // effect.
            NewDataValue valid = NotifyValid;
            _BeforeUpdateMap.Add((int)Picture.Attributes.PictureID, ChangePictureID);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Name, valid);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Picture_IStorage, valid);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Picture_BackColor, ChangeBackColor);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Picture_BackImage, ChangeBackImage);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Description, valid);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Picture_Size, ChangeSize);
            _BeforeUpdateMap.Add((int)Picture.Attributes.Picture_Reference, valid);

            _AfterUpdateSetMap.Add((int)Picture.Attributes.Picture_GenericItems, ItemUpdate);

            _AfterUpdateMap.Add((int)Picture.Attributes.Picture_Reference, valid);
            _AfterUpdateMap.Add((int)Picture.Attributes.Picture_IStorage, valid);

            _AfterUpdateMap.Add((int)Picture.Attributes.Picture_Size, AfterChangeSize);

            NewDataValue title = RenamePicture;
            _AfterUpdateMap.Add((int)Picture.Attributes.Name, title);
        }

        private static Picture GetPictureItem(VisuItem Item)
        { return (Picture)Item; }

        /// <summary>
        /// Accepts only a non-null, non-empty Guid. For example, Guid.Empty or null yields false,
        /// and any other Guid yields true. A non-Guid value throws on the cast.
        /// </summary>
        private bool ChangePictureID(VisuItem Item, object NewValue)
        {
            if (NewValue != null)
                return !((Guid)(NewValue)).Equals(Guid.Empty);
            else
                return false;
        }

        /// <summary>
        /// Registered as a before-update handler, so the panel's OriginSize takes the incoming
        /// size. The boxed value must be a Size, and null throws on the unboxing cast.
        /// </summary>
        private bool ChangeSize(VisuItem Item, object NewValue)
        {
            Size dimension = (Size)NewValue;
            _Form.AssemblyPanel.State.OriginSize = dimension;
            return true;
        }

        /// <summary>
        /// Runs after the size is stored, so CheckPictureOutState sees the new dimensions.
        /// </summary>
        private bool AfterChangeSize(VisuItem Item, object NewValue)
        {
            _Form.AssemblyPanel.State.CheckPictureOutState();
            return true;
        }

        private bool ChangeBackImage(VisuItem Item, object NewValue)
        {
            _Form.AssemblyPanel.PictureBackImage();
            return true;
        }

        private bool ChangeBackColor(VisuItem Item, object NewValue)
        {
            _Form.AssemblyPanel.PictureBackColor((Color)NewValue);
            return true;
        }


        private bool RenamePicture(VisuItem Item, object NewValue)
        {
            _Form.SetFormText((String)NewValue);
            return true;
        }

        /// <summary>
        /// Nothing happens unless the assembly panel is visible. Items are refreshed only when the
        /// changed picture is the one the panel shows, and only if Item is an
        /// ICollection&lt;PictureItem&gt;. A single non-collection value skips the per-item refresh
        /// but still triggers CheckPictureOutState.
        /// </summary>
        bool ItemUpdate(GALVONIX.DesignerModel.VisuItem Updated, GALVONIX.DesignerModel.ItemEvents.SetAction Action, object Item)
        {
            Picture picture = GetPictureItem(Updated);
            if (_Form.IsAssemblyPanelVisible)
            {
                if (_Form.AssemblyPanel.Picture == picture)
                {
                    if (Item is ICollection<PictureItem>)
                    {

                        ICollection<PictureItem> items = Item as ICollection<PictureItem>;
                        foreach (PictureItem test in items)
                        {
                            _Form.AssemblyPanel.StateHandler.RefreshItem(test);
                        }
                    }
                    _Form.AssemblyPanel.State.CheckPictureOutState();
                }

                // Raised whenever the panel is visible, even when the updated picture is not the
                // one displayed, so subscribers must compare the picture themselves.
                if (PictureUpdate != null)
                    PictureUpdate(picture, Action);
            }
            return true;
        }
        private static bool NotifyValid(VisuItem Item, object NewValue)
        { return true; }

        private bool RefreshPicture(VisuItem Item, object NewValue)
        {
            Picture picture = GetPictureItem(Item);
            RefreshVisiblePicture(picture);
            return true;
        }

        /// <summary>
        /// Repaints only when the panel is visible and shows this exact picture instance (reference
        /// comparison).
        /// </summary>
        private void RefreshVisiblePicture(Picture Picture)
        {
            if (_Form.IsAssemblyPanelVisible)
                if (_Form.AssemblyPanel.Picture == Picture)
                    _Form.AssemblyPanel.Invalidate(true);
        }
    }
}
