/*
 * Pairs a name with a Guid; project commands keep lists of these.
 */
using System;

namespace GALVONIX.DesignerControler
{
    class IDData
    {
        public string Name;
        public Guid ID;

        public IDData(string Name, Guid ID)
        {
            this.Name = Name;
            this.ID = ID;
        }
    }
}
