/*
 * Read-only data for item creation: a text, a key, a top-level Picture and an untyped tag object.
 */
using System;
using GALVONIX.DesignerModel;

namespace GALVONIX.DesignerControler
{
    using Picture = GALVONIX.DesignerModel.Picture;
    public interface IItemFactoryData
    {
        string Text { get; }
        String Key { get; }
        Picture TopPicture { get; }
        object Tag { get; } 
    }
}
