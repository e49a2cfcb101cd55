using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALVONIX.ProjectData.BusinessObjects.Bitmaps;
using GALVONIX.DesignerModel;
using GALVONIX.ProjectData.BusinessObjects.Colors;
using GALVONIX.ProjectData.BusinessObjects.ColorGradient;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.PictureDesign.BusinessObjects.Symbol;
using GALVONIX.Common.BusinessObjects.Interfaces;
using GALVONIX.Common.BusinessObjects.Dialog;
using GALVONIX.GraphicEngine;
using GALVONIX.Designer.Common;

namespace GALVONIX.DesignerControler
{
    using Picture = GALVONIX.DesignerModel.Picture;
	/// <summary>
	/// This is the manager class for the library.  It is a Singleton and all about static declarations so
	/// the memory pool is setup correctly for color usage.
	/// </summary>
	public class LibraryManager : IBaseManager<PictureItem>, IEnumerable<PictureItem>
	{
		#region Static

		#region Member Variables

		/// <summary>
		/// The single instance exists from type load, but every store stays null until SetDBAccess
		/// runs; calls that reach a store before then throw.
		/// </summary>
		protected static LibraryManager _Instance = new LibraryManager();
        protected SymbolManager _Symbols;
		protected DynamicTypeManager _Types;
		protected PictureManager _PictureManager;

        private ColorPalette _Colors; //colors available for manipulation in the designer
		public ColorPalette Colors	//efficiency wrapper to link to colors in GraphicsEngine
		{
			get { return _Colors; }
		}
		private ColorGradient _Gradient;
		public ColorGradient Gradients
		{
			get { return _Gradient; }
		}
        
        private ImageCache _Images;	//image (bitmap) library
		public ImageCache Images
		{
			get { return _Images; }
		}
		
		#endregion

		#region Construction

		// A private constructor is needed in order to ensure that the static instance
		// is used preventing multiple indeterminate instances of the LibraryManager class.
		private LibraryManager() { }

        /// <summary>
        /// Primes the manager with the objects used to access persistence (database).
        /// </summary>
        public static void SetDBAccess(
            GALVONIX.ProjectData.BusinessObjects.Colors.ColorPortal Colors,
            GALVONIX.ProjectData.BusinessObjects.ColorGradient.GradientPortal Gradients,
            GALVONIX.ProjectData.BusinessObjects.Bitmaps.BitmapPortal Bitmaps,
            GALVONIX.PictureDesign.BusinessObjects.PictureElement.TypePortal TypePortal,
            GALVONIX.PictureDesign.BusinessObjects.Symbol.Portal SymbolPortal,
            GALVONIX.Common.BusinessObjects.Interfaces.IPortalRegister portalRegister, 
            GALVONIX.Common.BusinessObjects.Dialog.IDialogRegister dialogRegister)
        {
            // Each store gets its own instance built from its portal. The colour, image and
            // gradient stores are the ones later pushed into the graphic engine around Load,
            // RebuildImages and UpdateDynTypes.
            _Instance._Colors = ColorPalette.CreateInstance(Colors);
			_Instance._Images = ImageCache.CreateInstance(Bitmaps);
		    _Instance._Gradient = ColorGradient.CreateInstance(Gradients);
			// Symbols must be created before the dynamic type manager, which is handed the symbol
			// manager and would otherwise receive null.
			_Instance._Symbols = SymbolManager.CreateInstance(SymbolPortal);
			// This method call is used to create Dynamic picture types
			_Instance._Types = DynamicTypeManager.CreateInstance(_Instance._Symbols, TypePortal);
			_Instance._PictureManager = PictureManager.CreateInstance(portalRegister, dialogRegister);
		}

		#endregion

		#endregion

		#region Instance

		#region Properties

		/// <summary>
		/// Returns the Singleton object for the LibraryManager class.
		/// </summary>
		public static LibraryManager Instance { get { return _Instance; } }

		#endregion

        #region Dispose

        /// <summary>
        /// Removes all stale references held by this storage object.
        /// The instance will no longer be usable after calling this
        /// method.
        /// </summary>
        internal void DoDispose()
        {
            if (_Symbols != null) _Symbols.DoDispose();
            if (_Types != null) _Types.DoDispose();
            if (_Images != null) _Images.DoDispose();
            if (_Colors != null) _Colors.DoDispose();
			if (_Gradient != null) _Gradient.DoDispose();
			if (_PictureManager != null) _PictureManager.DoDispose();

			// Only these three are cleared. Colours, images and gradients keep their references
			// after disposal, so the Colors, Images and Gradients properties still return the
			// disposed objects.
			_PictureManager = null;
            _Symbols = null;
            _Types = null;
        }

		/// <summary>
		/// Removes all stale references held by this class.  It is the
		/// opposite of SetDBAccess; generally called after that method having no matching call elsewhere.
		/// </summary>
		public static void Dispose()
		{
			// This is always true because the instance is created at type load, so disposing
			// before SetDBAccess runs only the null-guarded calls and does nothing.
			if (_Instance != null)
				_Instance.DoDispose();
		}

		#endregion

		#region Notification

        /// <summary>
        /// Adds the code to receive notification of changes to the list of
        /// pictures and symbols.
        /// </summary>
        /// <param name="Handler">PropertyChangedEventHandler</param>
        public void AddNotifyHandler(PropertyChangedEventHandler Handler)
        {
            // The same handler goes to both stores, so a change in either the symbols or the types
            // reaches it. Before SetDBAccess nothing is registered.
            if (_Symbols != null) _Symbols.AddNotifyHandler(Handler);
            if (_Types != null) _Types.AddNotifyHandler(Handler);
        }

        /// <summary>
        /// Removes the code to receive notification of changes to the list of
        /// pictures and symbols.
        /// </summary>
        /// <param name="Handler">PropertyChangedEventHandler</param>
		public void RemoveNotifyHandler(PropertyChangedEventHandler Handler)
		{
			if (_Types != null) _Types.RemoveNotifyHandler(Handler);
			if (_Symbols != null) _Symbols.RemoveNotifyHandler(Handler);
		}

		#endregion

		#region Creation

        /// <summary>
        /// Clones and adds the pictureitem to the library
        /// </summary>
        /// <param name="NewItem"></param>
        /// <returns>true if successful</returns>
        public bool AddItem(PictureItem NewItem)
        {
            // Routing is decided by IsDynamic. A dynamic item that is not a DynamicGraphic reaches
            // the type manager as null after the cast, and the same holds for a static item that
            // is not a StaticSymbol.
            if (NewItem.IsDynamic)
            {
                return _Types.AddItem(NewItem as DynamicGraphic);
            }

            return _Symbols.AddItem(NewItem as StaticSymbol);
        }

		/// <summary>
		/// Clones and replaces the pictureItem with the same name
		/// </summary>
		/// <param name="ReplaceItem"></param>
		/// <param name="NewItem"></param>
		/// <returns></returns>
        public bool AddItem(PictureItem ReplaceItem, PictureItem NewItem)
        {
            // The store is chosen by the new item's flag alone, so ReplaceItem is cast to the same
            // type; if it is of the other kind it arrives as null.
            if (NewItem.IsDynamic)
            {
                return _Types.AddItem(ReplaceItem as DynamicGraphic, NewItem as DynamicGraphic);
            }

            return _Symbols.AddItem(ReplaceItem as StaticSymbol, NewItem as StaticSymbol);
        }

        public bool AddItem(Guid ID)
        {
            // As in GetItemOrNull, the type store is asked first, then the symbol store.
            return _Types.AddItem(ID) || _Symbols.AddItem(ID);
        }

		/// <summary>
		/// Creates a unique name for the library
		/// </summary>
		/// <returns>-the new name</returns>
		public string CreateUniqueName()
		{
			// Numbering starts at the current item count, which usually lands on a free name at
			// once. For example, with 7 items the first try is "Library_7". The name must be free
			// in both stores, since lookups by name search types first and then symbols.
			for (int i = allItems().Count;
				i < int.MaxValue;
				i++)
			{
				string name = "Library_" + i.ToString();
				if (!(_Types.HasItemWithName(name)) && !(_Symbols.HasItemWithName(name)))
					return name;
			}
			// This is reached only if every number up to int.MaxValue is taken. Hyphens in the
			// Guid are replaced so that the name keeps the underscore style.
			return ("Library_" + Guid.NewGuid().ToString()).Replace('-', '_');
		}

		/// <summary>
		/// Creates a unique name for the library with a custom prefix
		/// </summary>
		/// <returns>-the new name</returns>
		public string CreateUniqueName(string Prefix)
		{
			// This works like the parameterless overload, but with the caller's prefix. For
			// example, "Valve" with 3 items tries "Valve_3" first.
			for (int i = allItems().Count;
				i < int.MaxValue;
				i++)
			{
				string name = Prefix + "_" + i.ToString();
				if (!(_Types.HasItemWithName(name)) && !(_Symbols.HasItemWithName(name)))
					return name;
			}
			return (Prefix + "_" + Guid.NewGuid().ToString()).Replace('-', '_');
		}

        #endregion

        #region Deletion

		/// <summary>
        /// Deletes the PictureItem with the given name if it exists.
        /// </summary>
        /// <param name="ToDelete">string identifier of a PictureItem.</param>
        /// <returns>true if successful</returns>
		public bool DeleteItem(string ToDelete)
		{
			// GetItem(string) falls back to the symbol store when no type has the name, so an
			// unknown name ends up in the symbol store's delete. A null result from that lookup
			// is routed there as well.
			PictureItem item = GetItem(ToDelete);
			if (item != null && item.IsDynamic == true)
			{
				return _Types.DeleteItem(ToDelete);
			}
			else
			{
				return _Symbols.DeleteItem(ToDelete);
			}
		}

		/// <summary>
		/// Deletes the PictureItem with the given ID if it exists.
		/// </summary>
		/// <param name="ItemID">Guid</param>
		/// <returns>true if successful</returns>
		public bool DeleteItem(Guid ItemID)
		{
			// GetItem(Guid) throws ArgumentOutOfRangeException for an unknown ID, so this never
			// returns false for a missing item.
			if (GetItem(ItemID).IsDynamic == true)
			{
				return _Types.DeleteItem(ItemID);
			}
			else
			{
				return _Symbols.DeleteItem(ItemID);
			}
		}

		/// <summary>
		/// Adds the PictureItem to the library without undo/redo.
		/// </summary>
		/// <param name="NewItem">PictureItem</param>
		/// <returns>true if successful</returns>
		public bool DirectAddItem(PictureItem NewItem, out PictureItem[] SubItems)
		{
            bool b = false;
            if (NewItem.IsDynamic)
            {
                // The generic helper lets each store report its sub-items in its own element type,
                // which are then widened to PictureItem.
                SubItems = DirectAddItem<DynamicGraphic>(_Types, NewItem, ref b);
                return b;
            }
            SubItems = DirectAddItem<StaticSymbol>(_Symbols, NewItem, ref b);
			return b;
		}

        #region Private helper methods

        PictureItem[] DirectAddItem<T>(IBaseManager<T> Manager, PictureItem NewItem, ref bool result) where T : PictureItem
        {
            PictureItem[] Pitems;
            T[] Titems;
            result = Manager.DirectAddItem(NewItem as T, out Titems);

            // The array is copied element by element because T[] cannot be assigned to
            // PictureItem[] as an output here. The result keeps the store's order and length.
            Pitems = new PictureItem[Titems.Length];
            for (int i = 0; i < Titems.Length; i++)
                Pitems[i] = Titems[i] as PictureItem;

            return Pitems;

        }

        #endregion

        /// <summary>
		/// Removes the PictureItem from the library.
		/// It is not a delete; it leaves the object fully intact for Undo purposes.
		/// </summary>
		/// <param name="ItemName">PictureItem Name</param>
		/// <returns>true if successful</returns>
		public bool DirectRemoveItem(string ItemName)
		{
			// The lookup searches types first, so a name present in both stores is always treated
			// as a dynamic type.
			if (GetItem(ItemName).IsDynamic == true)
			{
				return _Types.DirectRemoveItem(ItemName);
			}
			else
			{
				return _Symbols.DirectRemoveItem(ItemName);
			}
		}

		/// <summary>
		/// Removes the PictureItem from the library.
		/// It is not a delete; it leaves the object fully intact for Undo purposes.
		/// </summary>
		/// <param name="ID">PictureItem ID</param>
		/// <returns>true if successful</returns>
		public bool DirectRemoveItem(Guid ID)
		{
			// An unknown ID throws from GetItem(Guid) before any store is called.
			if (GetItem(ID).IsDynamic == true)
			{
				return _Types.DirectRemoveItem(ID);
			}
			else
			{
				return _Symbols.DirectRemoveItem(ID);
			}
		}

		/// <summary>
		/// Perform the rename without the reference check or undo/redo.
		/// </summary>
		/// <param name="OldName">string</param>
		/// <param name="NewName">string</param>
		/// <returns>true if successful</returns>
		public bool DirectRenameItem(string OldName, string NewName)
		{
			if (GetItem(OldName).IsDynamic == true)
			{
				return _Types.DirectRenameItem(OldName, NewName);
			}
			else
			{
				return _Symbols.DirectRenameItem(OldName, NewName);
			}
		}

		/// <summary>
		/// Perform the rename without the reference check or undo/redo.
		/// </summary>
		/// <param name="ID">PictureItem ID</param>
		/// <param name="NewName">string</param>
		/// <returns>true if successful</returns>
		public bool DirectRenameItem(Guid ID, string NewName)
		{
			if (GetItem(ID).IsDynamic == true)
			{
				return _Types.DirectRenameItem(ID, NewName);
			}
			else
			{
				return _Symbols.DirectRenameItem(ID, NewName);
			}
		}

		/// <summary>
		/// Perform the replace without the reference check or undo/redo.
		/// </summary>
		/// <param name="Old">PictureItem</param>
		/// <param name="New">PictureItem</param>
		/// <returns>Returns true if the replacement was done, returns false in all other cases</returns>
		public bool DirectReplaceItem(PictureItem Old, PictureItem New)
		{
            // As in AddItem, the replacement's flag picks the store, and Old is cast to that
            // store's type.
            if (New.IsDynamic == true)
            {
                return _Types.DirectReplaceItem(Old as DynamicGraphic, New as DynamicGraphic);
            }
            else
            {
                return _Symbols.DirectReplaceItem(Old as StaticSymbol, New as StaticSymbol);
            }
		}

		/// <summary>
		/// NOT IMPLEMENTED
		/// Obtains a business object for a Library PictureItem.  If the Library type 
		/// is Symbol, then a business object bitmap is returned.  If the type is a Graphic then
		/// a business object of type graphic is returned.
		/// </summary>
		/// <param name="Item"></param>
		/// <returns></returns>
		public object GetItemBO(PictureItem Item)
		{
			return null;
		}

		/// <summary>
		/// Gets the PictureItem with the given name.
		/// </summary>
		/// <param name="ItemName">string identifier of a PictureItem.</param>
		/// <returns>the PictureItem with that name</returns>
		public PictureItem GetItem(string ItemName)
		{
			PictureItem result;
			// Types take precedence by name. When no type matches, the symbol store's answer is
			// returned as it is, which may be null.
			if (_Types.HasItemWithName(ItemName) == true)
			{
				result = _Types.GetItem(ItemName);
			}
			else
			{
				result = _Symbols.GetItem(ItemName);
			}
			return result;
		}

		/// <summary>
		/// Gets the library PictureItem matching the given one.
		/// </summary>
		/// <param name="Check">PictureItem to find</param>
		/// <returns>object with same guid, specifically a static symbol or a dynamic type</returns>
		public PictureItem GetItem(PictureItem Check)
		{
			PictureItem result;
			if (Check.IsDynamic == true)
			{
				result = _Types.GetItem(Check as DynamicGraphic);
			}
			else
			{
				result = _Symbols.GetItem(Check as StaticSymbol);
			}
			return result;
		}

		/// <summary>
		/// Find the item with the given guid.
		/// </summary>
		/// <param name="ID">System.Guid</param>
		/// <returns>item from given enumerable /// </returns>
		public PictureItem GetItem(Guid ID)
		{
			// This does a linear scan over a fresh snapshot of both stores. GetItemOrNull avoids
			// the exception for callers that expect a miss.
			List<PictureItem> pItems = this.allItems();
			for (int i = 0; i < pItems.Count; i++)
			{
				if (pItems[i].ID.Equals(ID))
				{
					return pItems[i];
				}
			}
			throw new ArgumentOutOfRangeException("ID", String.Format("library item with ID {0} not in library list", ID));
		}

		/// <summary>
		/// Find the item with the given guid.
		/// </summary>
		/// <param name="ID">System.Guid</param>
		/// <returns>the picture item, or null if not found; searches the types and then the symbols</returns>
		public PictureItem GetItemOrNull(Guid ID)
		{
			// The type store is asked first and the symbol store is asked only on a null result,
			// matching the order of allItems.
			PictureItem item = _Types.GetItem(ID);
			return item == null ? _Symbols.GetItem(ID) : item;
		}

		/// <summary>
		/// In case of DynamicType object, this method returns the symbol associated with it.
		/// However for StaticSymbol, itself is returned.
		/// </summary>
		/// <param name="ID">ID of an object (Symbol or Graphic).</param>
		/// <returns>Returns the symbol associated with it</returns>
		public PictureItem GetSymbolFromGraphic(Guid ID)
		{
			// The order here is the reverse of GetItemOrNull: symbols are asked first, and types
			// only when the symbol store returns null.
			PictureItem item = _Symbols.GetSymbolFromGraphic(ID);

            return item == null ? _Types.GetSymbolFromGraphic(ID) : item;
		}

		/// <summary>
		/// Validate if the item is present in the library.
		/// </summary>
		/// <param name="Item">PictureItem to search library</param>
		/// <returns>true if found by guid within library</returns>
		public bool HasItem(PictureItem Item)
		{
			bool result;
			if (Item.IsDynamic == true)
			{
				result = (_Types.HasItem(Item as DynamicGraphic));
			}
			else
			{
				result = (_Symbols.HasItem(Item as StaticSymbol));
			}
			return result;
		}

		/// <summary>
		/// Check for whether the name-key already in list
		/// </summary>
		/// <param name="Item">PictureItem item</param>
		/// <returns>- true if found</returns>
		public bool HasItemWithName(PictureItem Item)
		{
			bool result;
			if (Item.IsDynamic == true)
			{
				result = (_Types.HasItemWithName(Item as DynamicGraphic));
			}
			else
			{
				result = (_Symbols.HasItemWithName(Item as StaticSymbol));
			}
			return result;
		}

		/// <summary>
		/// Search for the PictureItem with the given name.
		/// </summary>
		/// <param name="Name">string identifier of a PictureItem.</param>
		/// <returns>bool - true if found.</returns>
		public bool HasItemWithName(string Name)
		{
			if (_Types.HasItemWithName(Name))
			{
				return true;
			}
			return _Symbols.HasItemWithName(Name);
		}

		/// <summary>
		/// Invokes the Load sequence for BuiltIn Library
		/// </summary>
		public void Load()
		{
            // Loading and rebuilding render with the engine's current palette, images and
            // gradients. This library's set is swapped in and the previous state is restored
            // afterwards. An exception in between leaves the library state active, because there
            // is no finally block.
            Engine.EngineState oldState = Engine.SaveEngineState();
            Engine.SetEngineState(_Colors, _Images, _Gradient);

            // Symbols are loaded before types, since the type manager was built on the symbol
            // manager.
            _Symbols.Load();
            _Types.Load();
			_PictureManager.Load();

            Engine.RestoreEngineState(oldState);
		}

		/// <summary>
		/// Invokes the RebuildImages sequence for library content
		/// </summary>
		public void RebuildImages()
		{
            // The engine state is swapped around the rebuild for the same reason as in Load, and
            // it is likewise left swapped if a rebuild throws.
            Engine.EngineState oldState = Engine.SaveEngineState();
            Engine.SetEngineState(_Colors, _Images, _Gradient);

            _Symbols.RebuildImages();
            _Types.RebuildImages();

			Engine.RestoreEngineState(oldState);
		}

		/// <summary>
		/// Renames an existing PictureItem in the library.
		/// </summary>
		/// <param name="OldName">name of PictureItem to be renamed.</param>
		/// <param name="NewName">new name of the PictureItem</param>
		/// <returns>bool true if successful</returns>
		public bool RenameItem(string OldName, string NewName)
		{
			// A name missing from the types is routed to the symbol store, which then decides how
			// to handle the unknown name.
			if (GetItem(OldName).IsDynamic == true)
			{
				return _Types.RenameItem(OldName, NewName);
			}
			else
			{
				return _Symbols.RenameItem(OldName, NewName);
			}
		}

		/// <summary>
		/// Renames an existing PictureItem in the library.
		/// </summary>
		/// <param name="ItemID">ID of PictureItem to be renamed.</param>
		/// <param name="NewName">new name of the PictureItem</param>
		/// <returns>bool true if successful</returns>
		public bool RenameItem(Guid ItemID, string NewName)
		{
			if (GetItem(ItemID).IsDynamic == true)
			{
				return _Types.RenameItem(ItemID, NewName);
			}
			else
			{
				return _Symbols.RenameItem(ItemID, NewName);
			}
		}

		/// <summary>
		/// Replaces the PictureItem with the one provided.  It Clones the new PictureItem.
		/// </summary>
		/// <param name="OldItem">PictureItem.</param>
		/// <param name="NewItem">PictureItem.</param>
		/// <returns>bool true if successful.</returns>
		public bool ReplaceItem(PictureItem OldItem, PictureItem NewItem)
		{
            if (NewItem.IsDynamic == true)
            {
                return _Types.ReplaceItem(OldItem as DynamicGraphic, NewItem as DynamicGraphic);
            }
            else
            {
                return _Symbols.ReplaceItem(OldItem as StaticSymbol, NewItem as StaticSymbol);
            }
		}

		/// <summary>
		/// Invokes the Save sequence for BuiltIn Library
		/// </summary>
		public void Save()
		{
            // Only symbols and types are saved. Pictures, colours, gradients and images are not
            // written by this call.
            _Symbols.Save();
            _Types.Save();
		}

		/// <summary>
		/// Adds an item to the library.  First it checks it for missing dependent Items.
		/// </summary>
		/// <param name="Item">PictureItem</param>
		/// <returns>bool</returns>
		public bool VerifyAndAddNewItems(PictureItem Item)
		{
			if (Item.IsDynamic == true)
			{
                return _Types.VerifyAndAddNewItems(Item);
			}
			else
			{
                return _Symbols.VerifyAndAddNewItems(Item);
			}
		}

		/// <summary>
		/// Returns information as to whether an item is found within another object
		/// </summary>
		/// <param name="Item">PictureItem</param>
		/// <returns>bool</returns>
		public bool IsReferenced(PictureItem Item)
		{
			if (Item.IsDynamic == true)
			{
				return _Types.IsReferenced(Item as DynamicGraphic);
			}
			else
			{
				return _Symbols.IsReferenced(Item as StaticSymbol);
			}
		}

		/// <summary>
		/// Gets the number of times the item is referenced.
		/// </summary>
		/// <param name="Item">PictureItem to identify</param>
		/// <returns>integer count of referencing</returns>
		public int GetReferenceCount(PictureItem Item)
		{
			if (Item.IsDynamic == true)
			{
                return _Types.GetReferenceCount(Item as DynamicGraphic);

			}
			else
			{
				// The full item is passed here without a cast, unlike the dynamic branch, which
				// passes a DynamicGraphic.
				return _Symbols.GetReferenceCount(Item);
			}
		}

		#endregion

		#region Enumeration
		/// <summary>
		/// Updates the dynamic types of the symbols and types
		/// </summary>
        public void UpdateDynTypes()
        {
            // The engine state is swapped the same way as in Load, because updating dynamic types
            // renders with this library's colours, images and gradients.
            Engine.EngineState oldState = Engine.SaveEngineState();
            Engine.SetEngineState(_Colors, _Images, _Gradient);

            if (_Symbols != null) _Symbols.UpdateDynTypes();
            if (Types != null) _Types.UpdateDynTypes();

            Engine.RestoreEngineState(oldState); 
        }

		/// <summary>
		/// Enumerates all the managed items within the library manager.
		/// </summary>
        public IEnumerator<PictureItem> GetEnumerator()
        {
            return allItems().GetEnumerator();
        }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return allItems().GetEnumerator();
		}

        /// <summary>
        /// Returns a list of pictureitems of all the managed items within the library manager.
        /// </summary>
		/// <returns>List<![CDATA[<]]>PictureItem<![CDATA[>]]> comprised of all entries</returns>
		private List<PictureItem> allItems()
        {
            // A new list is built on every call, so enumeration sees a snapshot: types first, then
            // symbols. Both guards give an empty list before SetDBAccess.
            List<PictureItem> items = new List<PictureItem>();
            if (_Types != null)
            {
                foreach (DynamicGraphic g in _Types)
                    items.Add(g);
            }

            if (_Symbols != null)
            {
                foreach (StaticSymbol s in _Symbols)
                    items.Add(s);
            }

            return items;
        }

		#region Properties

		/// <summary>
		/// Accesses the symbol library
		/// </summary>
		public SymbolManager Symbols
		{
			get { return _Symbols; }
		}

		/// <summary>
		/// Accesses the type library
		/// </summary>
		public DynamicTypeManager Types
		{
			get { return _Types; }
		}

		public PictureManager PictureManager
		{
			get { return _PictureManager; }
		}


		public void UpdateAll()
		{
			_Symbols.UpdateAll();
			_Types.UpdateAll();
			_PictureManager.UpdateAll();

		}

		public Picture GetPicture(Guid ID)
		{
			// The picture manager receives true as its second argument on every call from here.
			return _PictureManager.GetPicture(ID, true);
		}

		#endregion

		#endregion

		#endregion
	}
}
