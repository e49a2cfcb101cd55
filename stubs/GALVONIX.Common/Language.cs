// Stand-in for the studio's project languages: languages kept in memory, the current one switchable, changes announced.
using System;
using System.Collections.Generic;
using System.Linq;
using GALVONIX.Common.BusinessObjects.Base;
using GALVONIX.Common.BusinessObjects.Interfaces;
namespace GALVONIX.Common.BusinessObjects.Language
{
    public enum LanguageProperty
    {
        NAME, NUMBER, CULTURECODE, ACTIVE
    }
    public class LanguageEventArgs : EventArgs
    {
        public LanguageEventArgs(int property) { Property = property; }
        public int Property { get; }
    }
    public delegate void LanguageEventHandler(Language item, LanguageEventArgs args);
    public class Language : PropertyOwnerBase
    {
        public string CultureCode { get => Get((int)LanguageProperty.CULTURECODE, "en-US"); set => SetProperty((int)LanguageProperty.CULTURECODE, value); }
        public int CountryNumber { get => Get((int)LanguageProperty.NUMBER, 0); set => SetProperty((int)LanguageProperty.NUMBER, value); }
        public bool IsActive { get => Get((int)LanguageProperty.ACTIVE, true); set => SetProperty((int)LanguageProperty.ACTIVE, value); }
    }
    public class Portal : GALVONIX.Common.BusinessObjects.Portal.PortalBaseInstType
    {
        private Language _Default;
        public Portal()
        {
            _Default = Create("English", "en-US", 1033);
            _Default.IsDefault = true;
            CurrentLanguage = _Default;
        }
        public event LanguageEventHandler OnCurrentLanguageChanged;
        public event LanguageEventHandler OnChangedLanguageProperty;
        public event LanguageEventHandler OnDeletedLanguage;
        public Language CurrentLanguage { get; private set; }
        public Language Create(string name, string cultureCode, int countryNumber)
        {
            var l = new Language { Name = name, CultureCode = cultureCode, CountryNumber = countryNumber };
            Add(l);
            return l;
        }
        public override void Add(IStateBase item)
        {
            base.Add(item);
            if (item is Language l)
                l.AfterPropertyChanged += (s, e) => OnChangedLanguageProperty?.Invoke(l, new LanguageEventArgs(e.Property));
        }
        public override bool Delete(Guid id)
        {
            var l = Get(id);
            if (l == null || l.IsDefault || !base.Delete(id))
                return false;
            if (CurrentLanguage == l)
                SetCurrentLanguage(_Default, true);
            OnDeletedLanguage?.Invoke(l, new LanguageEventArgs(-1));
            return true;
        }
        public Language Get(Guid id) => GetIStateBase(id) as Language;
        public Language GetDefault() => _Default;
        public List<Guid> GetIDs() => Items.Values.OfType<Language>().Select(l => l.ID).ToList();
        public List<Guid> GetActiveIDs() => Items.Values.OfType<Language>().Where(l => l.IsActive).Select(l => l.ID).ToList();
        public void SetCurrentLanguage(Language language, bool notify)
        {
            if (language == null || language == CurrentLanguage && !notify)
                return;
            CurrentLanguage = language;
            if (notify)
                OnCurrentLanguageChanged?.Invoke(language, new LanguageEventArgs(-1));
        }
    }
}
