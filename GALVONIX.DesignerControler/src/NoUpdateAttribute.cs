/*
 * Properties marked with this raise no notification during SetAllChanged.
 */
using System;

namespace GALVONIX.DesignerControler
{
	internal class NoUpdateAttribute : Attribute
	{
		public NoUpdateAttribute()
		{
		}
	}
}
