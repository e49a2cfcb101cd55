namespace GALVONIX.DesignerView
{
	/// <summary>
	/// Bezeichnung für die Aufzählung DesignerPageCtrlUnits.
	/// </summary>
	public enum DesignerPageCtrlUnits
	{
        /// <summary>
        /// Control des DesignTools, das momentan aktiv ist. 
        /// Das Tool wird vom Designprojekt verwaltet.
        /// </summary>
        ToolDesign,

        /// <summary>
        /// Control des Layertools
        /// </summary>
        ToolLayer, 

        /// <summary>
        /// Control des optionstools
        /// </summary>
        ToolOption,

        /// <summary>
        /// Control des Simulationtool
        /// </summary>
        ToolSim,

        /// <summary>
        /// Control des simtools fuer Elementsimu
        /// </summary>
        ToolElementSim,

        /// <summary>
        /// control des objektverwaltungstools
        /// </summary>
        ToolLibrary,

        /// <summary>
        /// Kann vom ToolHdl zu einem der Tools angezeigt werden.
        /// </summary>
        PropertyEx
	};
}
