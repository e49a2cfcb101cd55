/*
 * Keeps a flag for each Guid: reading an unknown key gives false, setting a key adds or overwrites
 * it, and Remove reports whether the key was present and removed.
 */
using System;
using System.Collections.Generic;

namespace GALVONIX.DesignerControler
{
	public class ChangedState
	{
		#region Private Members

		private static Dictionary<Guid, bool> _UpdateFlag;	

		#endregion

		#region public Methods

		internal ChangedState()
		{
			_UpdateFlag = new Dictionary<Guid, bool>();
		}

		public bool	this[Guid Key]
		{
			get	{	return _UpdateFlag.ContainsKey(Key) && _UpdateFlag[Key];	}
			set	{	_UpdateFlag[Key] = value;	}
		}

		public bool Remove(Guid Key)
		{
			return _UpdateFlag.ContainsKey(Key) && _UpdateFlag.Remove(Key);
		}
				
		#endregion
	}
}
