/*
 * String keys for reading and writing symbol and picture references: one tag name, attribute
 * names, a collection name, and four keys that each name a kind of reference, such as a picture
 * type, a picture instance, a picture-view instance or an alert instance.
 */
using GALVONIX.DesignerModel;
using VisuBase = GALVONIX.DesignerModel.VisuItem;
using GALVONIX.DynamicEngine;
using GALVONIX.Designer;
using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.ProjectData.LogicLayer;

namespace  GALVONIX.DesignerControler.Persistance
{
    static public class ReferenceListLib
    {
        public const string TagReference = "Reference";

        public const string AttName = "Name";
        public const string AttPicture = "Picture";
        public const string AttNumber = "Number";
        public const string AttInstanceID = "InstanceID";
        public const string AttPictureID = "PictureID";
        public const string AttTypeID = "TypeID";
        public const string AttCollectionName = "Collection";
        public const string AttCollectionID = "CollectionID";

        public const string References = "References";

        /// <summary>
        /// Unlike the constants above, these four keys are static fields that can be reassigned at
        /// run time, so code that reads them sees any such change.
        /// </summary>
        public static string Picture_Type = "Picture_Type";
        public static string Picture_Instance = "Picture_Instance";
        public static string Picture_PictureViewInstance = "Picture_PictureViewInstance";
        public static string Alert_Instance = "Alert_Instance";
    }
} // end of namespace GALVONIX.DesignerControler.Persistance
