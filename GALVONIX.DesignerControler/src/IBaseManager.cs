/*
 * Contract for a manager of items of type BASE that can be addressed by name or by Guid. It covers
 * adding, deleting, renaming and replacing items, with separate Direct variants of add, remove,
 * rename and replace. It also covers lookup, name checks, unique-name creation, reference checks,
 * loading and saving, image rebuilding and property-change notification through registered
 * handlers.
 */
using System;

namespace GALVONIX.DesignerControler
{
    using System.ComponentModel;
    using GALVONIX.DesignerModel;

    public interface IBaseManager<BASE>
    {
        //Handling of NotifyChange Notification
        void AddNotifyHandler(PropertyChangedEventHandler Handler);
        bool AddItem(BASE NewItem);
        bool AddItem(Guid ID);
        bool AddItem(BASE ReplaceItem, BASE NewItem);
        string CreateUniqueName();
        string CreateUniqueName(string Prefix);
        bool DeleteItem(string ToDelete);
        bool DeleteItem(Guid ItemID);
        /// <summary>
        /// Besides the bool result, hands back related items of type BASE through the out
        /// parameter.
        /// </summary>
        bool DirectAddItem(BASE Item, out BASE[] SubItems);
        bool DirectRemoveItem(string ItemName);
        bool DirectRemoveItem(Guid ID);
        bool DirectRenameItem(string OldName, string NewName);
        bool DirectRenameItem(Guid ID, string NewName);
        bool DirectReplaceItem(BASE Old, BASE New);
        object GetItemBO(BASE Item);
        BASE GetItem(string ItemName);
        BASE GetItem(BASE Check);
        BASE GetItem(Guid ID);
        BASE GetItemOrNull(Guid ID);
        BASE GetSymbolFromGraphic(Guid ID);
        bool HasItem(BASE Item);
        bool HasItemWithName(BASE Item);
        bool HasItemWithName(string Name);
        void Load();
        void RebuildImages();
        /// <summary>
        /// Counterpart of AddNotifyHandler.
        /// </summary>
        void RemoveNotifyHandler(PropertyChangedEventHandler Handler);
        bool RenameItem(string OldName, string NewName);
        bool RenameItem(Guid ItemID, string NewName);
        bool ReplaceItem(BASE OldItem, BASE NewItem);
        void Save();
        bool VerifyAndAddNewItems(PictureItem Item);

        bool IsReferenced(BASE ForCheck);
        int GetReferenceCount(GALVONIX.DesignerModel.PictureItem id);

        void UpdateDynTypes();

        void UpdateAll();
    }
}
