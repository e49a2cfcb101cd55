/*
 * Maps tool-button keys to creation delegates and builds a new DynamicGraphic when one of those
 * buttons is used. Each factory instance holds a dictionary of DynamicDataSelection entries. Each
 * entry carries a text, a key and a CreateDefaultItem delegate that points at a static ItemFactory
 * method. CreateNewDynamicItem looks up the entry and attaches the designer form's current picture
 * to it for the duration of the call. It then invokes the delegate with the entry itself as
 * argument and clears the picture again. A key with no entry yields null without any message.
 */
using System;
using System.Collections.Generic;

using GALVONIX.Resources;

using GALVONIX.DesignerModel;
using GALVONIX.DesignerControler;
using GALVONIX.ProjectData.BusinessObjects;
using GALVONIX.DesignerView.Plugin;

namespace GALVONIX.DesignerView.PluginForm.ToolExplorerControl
{    
    /// <summary>
    /// Each instance builds its own Selections dictionary, so the entries, and the TopPicture
    /// written into them during a call, are not shared with other factory objects.
    /// </summary>
    class DynamicFactory
    {
        /// <summary>
        /// Per-button record that serves as both the dictionary value and the argument handed to
        /// its own Creator, so the creator reads Text, Key, TopPicture and Tag from the very object
        /// it was stored under.
        /// </summary>
        private class DynamicDataSelection:IItemFactoryData
        {
            /// <summary>
            /// Only the constructors and Clone assign this; outside the class it is read through
            /// the get-only Text property.
            /// </summary>
            string _Text;
            /// <summary>
            /// Unlike _Text this is public, so code that can reach the nested class may overwrite
            /// the value that the get-only Key property returns.
            /// </summary>
            public string _Key;
            /// <summary>
            /// CreateNewDynamicItem sets this just before the creator runs and resets it to null
            /// right after, so outside that call it is normally null.
            /// </summary>
            public DesignerModel.Picture _TopPicture;
            object _Tag;
            /// <summary>
            /// Invoked by CreateNewDynamicItem with this object as its argument; whatever it
            /// returns, including null, becomes the result of that method.
            /// </summary>
            public CreateDefaultItem Creator;

            public string Text { get { return this._Text; } }
			public string Key { get { return this._Key; } }
            public DesignerModel.Picture TopPicture { get { return _TopPicture; } set { this._TopPicture = value; } }
            public object Tag { get { return this._Tag; } set { this._Tag = value; } }
            
            /// <summary>
            /// Gives an entry with empty text and key whose creator is CreateUnknownMessage, so
            /// invoking it shows the not-implemented dialog and produces no graphic.
            /// </summary>
            public DynamicDataSelection()
            {
                _Text = _Key = "";
                Creator = new CreateDefaultItem(CreateUnknownMessage);
            }

            /// <summary>
            /// Used by every dictionary entry; several of them pass string.Empty for both text and
            /// key, and the creator receives those values unchanged.
            /// </summary>
            public DynamicDataSelection(string Text, string Key, CreateDefaultItem Creator)
            {
                _Text = Text;
                _Key = Key;
                this.Creator = Creator;
            }

            public DynamicDataSelection(string Key)
            {
                _Key = Key;
            }

            /// <summary>
            /// Copies text, key, creator, picture and tag by plain assignment into a new entry. The
            /// result is a separate object whose TopPicture or Tag can be reassigned without
            /// touching the original.
            /// </summary>
            public DynamicDataSelection Clone()
            {
                DynamicDataSelection Item = new DynamicDataSelection(this._Text, this._Key, this.Creator);
                Item._TopPicture = this._TopPicture;
                Item._Tag = this._Tag;
                return Item;
            }
        }

        /// <summary>
        /// CreateDefaultItem: Signatur einer auf eine Methode 
        /// zeigenden Delegate-Variablen
        /// </summary>
        /// <param name="Info">Dialog-Daten</param>
        /// <returns>Grafikobjekt</returns>
        private delegate DynamicGraphic CreateDefaultItem(DynamicDataSelection Info);

        /// <summary>
        /// CreateUnknownMessage: Meldung, falls Modell-Umgebung
        /// (Editor oder Dynamik, map oder tree) fehlt.
        /// Kann auch verwendet werden, flls ein ToolButton definiert wird, 
        /// dem aber noch keine passende Reaktion zugeordnet ist.
        /// </summary>
        /// <param name="Info">ignoriert</param>
        /// <returns>Rückgabe bei diesem Objekt immer null</returns>
        static private DynamicGraphic CreateUnknownMessage(DynamicDataSelection Info)
        {
            // Uses the same localized text for both message and caption and offers a single close
            // button; the dialog is shown before anything is returned.
            GALVONIX.Controls.Dialogs.GALVONIXMessageBox.Show(Res.Text("DlgNotImp"),
                    Res.Text("DlgNotImp"),
                    new string[] {Res.Text("DlgClose")},
                    Res.Text("DlgInformation"));
            // Returning null makes CreateNewDynamicItem hand null to its caller, just as it does
            // for an unknown key.
            return null;
        }

        #region Auflösen der Buttonkeys

        // Assoziationsliste von Buttons und Reaktions-Methoden definieren
        // Einträge werden erst sichtbar, falls eine statische Methode 
        // zum Erzeugen der angegebene Grafik zur Verfügung steht
        Dictionary<string, DynamicDataSelection> Selections = new Dictionary<string,DynamicDataSelection>()
        {
            {	
                "Tool.Picture.Control.DynamicSymbol",
                new DynamicDataSelection(string.Empty, 
                                         string.Empty,
                                         new CreateDefaultItem(ItemFactory.CreateDefaultSymbol))
            },
            {	
                "Tool.Picture.Control.DynamicSlideIn",
                new DynamicDataSelection(string.Empty, 
                                         string.Empty,
                                         new CreateDefaultItem(ItemFactory.CreateDefaultSlideIn))
            },
            {	
                "Tool.Picture.SysControl.ImageView",
                new DynamicDataSelection("ImageView", 
                                         "DynControl",
                                         new CreateDefaultItem(ItemFactory.CreateDefaultImageView))
            },
            {
                "Tool.Picture.Control.NumericFields.NumDigit",
                new DynamicDataSelection("NumericDigit", 
                                         "DynNumeric",
                                         new CreateDefaultItem(ItemFactory.CreateDefaultNumDigit))
            },
            {
                "Tool.Picture.Control.NumericFields.BoolDigit",
                new DynamicDataSelection("BooleanDigit", 
                                         "DynNumeric",
                                         new CreateDefaultItem(ItemFactory.CreateDefaultBooDigit))
            },
            {
                "Tool.Picture.Control.BarDiagram",
                new DynamicDataSelection(string.Empty,
                                         string.Empty,
                                         new CreateDefaultItem(ItemFactory.CreateDefaultBar))
            },
            {
                "Tool.Picture.Control.TextFields.DynamicText",
                new DynamicDataSelection("DynamicText", 
                                         "DynText",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultDynamicText))
            },
            {
                "Tool.Picture.Control.TextFields.ConstText",
                new DynamicDataSelection( "ConstantText", 
                                          "DynText",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultConstantText))
            },
            {
            "Tool.Picture.Control.TextFields.Labe",
                new DynamicDataSelection("Label", 
                                         "DynText",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultLabelText))
            },
            {
            "Tool.Picture.Control.SlideButton",
                new DynamicDataSelection("SlideSwitch", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultSlideSwitch))
            },
            {
            "Tool.Picture.Control.ExtendedButton",
                new DynamicDataSelection("Button", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultButtonKey))
            },
            {	
                "Tool.Picture.Control.Checkbox",
                new DynamicDataSelection("CheckBox", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultCheckBox))
            },
            {	
                "Tool.Picture.Control.Combobox",
                new DynamicDataSelection("ComboBox", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultComboBox))
            },
            {	
                "Tool.Picture.Control.Slider",
                new DynamicDataSelection("Slider", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultSlider))
            },
            {	
                "Tool.Picture.SysControl.PieChart",
                new DynamicDataSelection("PieChart", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultPieChart))
            },
            {	
                "Tool.Picture.Control.Container",
                new DynamicDataSelection("Container", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultContainer))
            },
            {	
                "Tool.Picture.Control.PictureArea",
                new DynamicDataSelection("PictureArea", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultPictureArea))
            },
            {
                "Tool.Picture.SysControl.DataGrid",
                new DynamicDataSelection("DataGrid", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultDataGrid))
            },
            {	
                "Tool.Picture.SysControl.CurveDiagram",
                new DynamicDataSelection("Chart", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultChart))
            },
            {
                "Tool.Picture.SysControl.WebBrowser",
                new DynamicDataSelection("WebBrowser", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultWebBrowser))
            },
            {
                "Tool.Picture.SysControl.Report",
                new DynamicDataSelection("ReportViewer", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultReportViewer))
            },
            {
                "Tool.Picture.SysControl.Wizard",
                new DynamicDataSelection("Wizard", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultWizard))
            },
            {
                "Tool.Picture.SysControl.HelpControl",
                new DynamicDataSelection("HelpControl", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultHelpControl))
            },
			{
                "Tool.Picture.SysControl.QRCode",
                new DynamicDataSelection("QRCode", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultQRCode))
            },
	        {
                "Tool.Picture.SysControl.TreeControl",
                new DynamicDataSelection("TreeControl", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultTreeControl))
            },
            {
                "Tool.Picture.SysControl.CustomControl",
                new DynamicDataSelection("CustomControl", 
                                         "DynControl",
                                         new CreateDefaultItem(	ItemFactory.CreateDefaultCustomControl))
            }
       };
        #endregion

        /// <summary>
        /// Example: the key "Tool.Picture.Control.Slider" finds the entry with text "Slider", key
        /// "DynControl" and creator CreateDefaultSlider. That creator receives the entry, and its
        /// result is returned. The lookup uses the dictionary's default string comparer, which is
        /// exact and case-sensitive, so a key that differs only in casing returns null.
        /// </summary>
        public DynamicGraphic CreateNewDynamicItem(string leer, string buttonKey, Plugin.DesignerForm MainForm)
        {
            DynamicDataSelection Sel;

            // TryGetValue avoids a KeyNotFoundException. The caller cannot tell an unknown key
            // from a creator that itself returned null, such as CreateUnknownMessage.
            if (!Selections.TryGetValue(buttonKey, out Sel))
                return null;
            
            // With a null form the entry keeps whatever TopPicture it already holds, which is null
            // after any earlier completed call, so the creator must cope with having no picture.
            if (MainForm != null)
                Sel.TopPicture = MainForm.AssemblyPanel.Picture;

            // The creator gets the shared dictionary entry itself, not a copy. Anything it changes
            // on Sel persists for later calls with the same button key.
            DynamicGraphic Graphic = Sel.Creator(Sel);
            // Clearing drops the reference to the form's picture, so the long-lived entry neither
            // keeps it alive nor hands a stale picture to a later call made without a form.
            Sel.TopPicture = null; 
            return Graphic;
        } // CreateNewDynamicItem
    } // class DynamicFactory
} // namespace
