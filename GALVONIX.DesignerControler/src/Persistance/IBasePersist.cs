using System;

namespace GALVONIX.DesignerControler.Persistance
{
    /// <summary>
    /// Persistence contract for one item kind and its list type. SaveItem and UpdateItem return a
    /// Guid.
    /// </summary>
    interface IBasePersist <BASE, BASELIST>
    {
        void DeleteItem(BASE Item);
        void DoDispose();
        void Load(BASELIST Items);
        void Save(BASELIST Items);
        Guid SaveItem(BASE Symbol, Guid TypeID);
        Guid UpdateItem(BASE Old, BASE New);

        /// <summary>
        /// Kontrolliert, ob SPS-Verbindung schon - je nach Symbolart - zugewiesen wurde.
        /// </summary>
        /// <param name="ForCheck">Symbol, dessen SPS-Verbindung ueberprueft werden soll.</param>
        /// <returns>true, wenn SPS-Verbindung schon benutzt wurde; ansonten false.</returns>
        bool IsReferenced(BASE ForCheck);
    }
}
