// Stand-in for the studio's reference lists: ordered lists of references from an owner to business objects.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Reference;
namespace GALVONIX.Common.BusinessObjects.ReferenceList
{
    public class ReferenceList
    {
        private readonly List<Reference.Reference> _Elements = new List<Reference.Reference>();
        public int Count => _Elements.Count;
        public IEnumerable<Reference.Reference> ListElements => _Elements;
        public int GetElementCount() => _Elements.Count;
        public ReferenceObject GetElementAt(int index) => _Elements[index].Target;
        public ReferenceObject GetLastElement() => _Elements.Count == 0 ? null : _Elements[_Elements.Count - 1].Target;
        public bool Contains(Guid id) => _Elements.Exists(e => e.Target.ID == id);
        public void AddElement(ReferenceObject element, object owner = null)
        {
            if (element != null && !Contains(element.ID))
                _Elements.Add(new Reference.Reference { Source = owner as ReferenceObject ?? new ReferenceObject(owner as GALVONIX.Common.BusinessObjects.Base.PropertyOwnerBase), Target = element });
        }
        public bool DeleteElement(Guid id) => _Elements.RemoveAll(e => e.Target.ID == id) > 0;
        public ReferenceList Copy()
        {
            ReferenceList copy = new ReferenceList();
            copy._Elements.AddRange(_Elements);
            return copy;
        }
    }
}
