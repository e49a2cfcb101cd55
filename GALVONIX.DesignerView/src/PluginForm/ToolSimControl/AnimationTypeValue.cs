/*
 * Pairs an AnimationType with an AnimationFlag as one serializable value; both are written as XML
 * attributes, and the parameterless constructor lets XmlSerializer create instances when reading
 * them back.
 */
using System;
using System.Xml.Serialization;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
	[Serializable]
	public class AnimationTypeValue
	{
		private AnimationType _Type;
		private AnimationFlag _Flag;

		[XmlAttribute]
		public AnimationType Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		[XmlAttribute]
		public AnimationFlag Flag
		{
			get { return _Flag; }
			set { _Flag = value; }
		}

		public AnimationTypeValue()
		{
		}

		public AnimationTypeValue(AnimationType type, AnimationFlag flag)
		{
			this._Type = type;
			this._Flag = flag;
		}
	}
}
