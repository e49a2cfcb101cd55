/*
 * Holds the designer's default settings groups (grid, picture, rubber band, drawing) and writes
 * and reads them as XML under a PictureDesigner root. Loading does not replace this object. It
 * deserializes a temporary copy and then moves each settings group into the live object, so groups
 * that others already hold keep their identity. The config page is created along with the object
 * and is excluded from XML.
 */
using System;
using System.IO;
using GALVONIX.Common.Utilities.Globalization;
using System.Reflection;
using System.Xml.Serialization;


namespace GALVONIX.DesignerControler
{
    public class DesignerDefault
    {
        private GridDefault _Grid;
        private PictureDefault _Picture;
        private RubberBandDefault _RubberBand;
        private DrawingDefault _Drawing;
        private GALVONIX.DesignerControler.Persistance.ConfigAccess _ConfigPage;

        public GridDefault Grid
        {
            get { return _Grid; }
            set { _Grid = value; }
        }
        public PictureDefault Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }
        public RubberBandDefault RubberBand
        {
            get { return _RubberBand; }
            set { _RubberBand = value; }
        }
        public DrawingDefault Drawing
        {
            get { return _Drawing; }
            set { _Drawing = value; }
        }
        [XmlIgnore]
        public GALVONIX.DesignerControler.Persistance.ConfigAccess ConfigPage
        {
            get { return _ConfigPage; }
        }

        internal DesignerDefault()
        {
            _Grid = new GridDefault();
            _Picture = new PictureDefault();
            _RubberBand = new RubberBandDefault();
            _Drawing = new DrawingDefault();
            _ConfigPage = new GALVONIX.DesignerControler.Persistance.ConfigAccess();
        }

        public void DoSerialize(StreamWriter Writer)
        {
            XmlRootAttribute xRoot = new XmlRootAttribute("PictureDesigner");
            // The root name must match the one in DoDeserialize, or files written here will not
            // load.
            XmlSerializer XmlSer = new XmlSerializer(typeof(DesignerDefault), xRoot);
            XmlSer.Serialize(Writer, this);
        }

        public void DoDeserialize(StreamReader Reader)
        {
            try
            {
                XmlRootAttribute xRoot = new XmlRootAttribute("PictureDesigner");
                XmlSerializer XmlSer = new XmlSerializer(typeof(DesignerDefault), xRoot);
                DesignerDefault designerDefault = (DesignerDefault)XmlSer.Deserialize(Reader);
                // The private instance fields are scanned, and a field is transferred only if its
                // declared type derives from GlobalizedObject.
                BindingFlags flg = BindingFlags.Instance | BindingFlags.NonPublic;
                foreach (FieldInfo fldi in designerDefault.GetType().GetFields(flg))
                {
                    if (fldi.FieldType.IsSubclassOf(typeof(GlobalizedObject)))
                    {
                        GlobalizedObject na = (GlobalizedObject)fldi.GetValue(designerDefault);
                        if (na is NotifyGlobalizedObject)
                        {
                            // A notifying group keeps its current instance and subscribers.
                            // SetAllChanged copies the loaded property values into it, so
                            // listeners see each change.
                            NotifyGlobalizedObject xna = (NotifyGlobalizedObject)na;
                            ((NotifyGlobalizedObject)(fldi.GetValue(this))).SetAllChanged(xna);
                        }
                        else
                            fldi.SetValue(this, na);
                    }
                }
            }
            catch (Exception)
            {
                // Any read, XML or cast failure ends loading silently. Groups already transferred
                // keep their new values, and the rest keep their old ones.
                return;
            }
        }
    }
}
