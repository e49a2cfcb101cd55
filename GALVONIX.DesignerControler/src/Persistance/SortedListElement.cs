/*
 * Holds an ID together with its geometry data and its picture element as one entry of a list to be
 * sorted. The constructor sets all three values once, and read-only properties expose them. None
 * of the values is checked for null.
 */
using System;
using GALVONIX.DesignerModel;
using GALVONIX.PictureDesign.BusinessObjects.Interfaces;
using GALVONIX.Picture.LogicLayer;

namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary>
    /// element de la liste a trier
    /// </summary>
    public class SortedListElement
    {
        private Guid _ID;
        private ItemGeometryData _Data;
        private IPictureElement _PicElement;

        /// <summary>
        /// Constructeur
        /// </summary>
        public SortedListElement(Guid id, ItemGeometryData data, IPictureElement picElement)
        {
            _ID = id;
            _Data = data;
            _PicElement = picElement;
        }

        public Guid ID
        {
            get { return _ID; }
        }

        public ItemGeometryData Data
        {
            get { return _Data; }
        }

        public IPictureElement PicElement
        {
            get { return _PicElement; }
        }
    }
}
