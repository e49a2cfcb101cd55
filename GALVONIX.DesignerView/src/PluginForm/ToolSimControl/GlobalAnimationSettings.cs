/*
 * Captures global animation data as an XML-serializable snapshot: its bool, number and string
 * values, plus one AnimationTypeValue for each animation type in a fixed static list. The
 * capturing constructor reads IAnimationData once. The parameterless constructor and the settable
 * AnimationTypeValues list let XmlSerializer rebuild the snapshot from XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALVONIX.PictureDesign.BusinessObjects.PictureElement;
using GALVONIX.DynamicEngine;

namespace GALVONIX.DesignerView.PluginForm.ToolSimControl
{
	[Serializable]
	public class GlobalAnimationSettings
	{
		private int _NumValue;
		private string _StringValue;
		private bool _BoolValue;

		public int NumValue { get => _NumValue; set => _NumValue = value; }
		public string StringValue { get => _StringValue; set => _StringValue = value; }
		public bool BoolValue { get => _BoolValue; set => _BoolValue = value; }

		/// <summary>
		/// The animation types whose flags are captured, in this order; a type not in this list is
		/// not saved. It is shared by all instances and filled once by the static constructor.
		/// </summary>
		private static List<AnimationType> _ToBeSavedAnimationType;
		static GlobalAnimationSettings()
		{
			_ToBeSavedAnimationType = new List<AnimationType>();
			_ToBeSavedAnimationType.Add(AnimationType.Blink);
			_ToBeSavedAnimationType.Add(AnimationType.CounterFillCW);
			_ToBeSavedAnimationType.Add(AnimationType.CounterFillCCW);
			_ToBeSavedAnimationType.Add(AnimationType.Pan);
			_ToBeSavedAnimationType.Add(AnimationType.PanH);
			_ToBeSavedAnimationType.Add(AnimationType.PanV);
			_ToBeSavedAnimationType.Add(AnimationType.Periodic);
			_ToBeSavedAnimationType.Add(AnimationType.PeriodicI);
			_ToBeSavedAnimationType.Add(AnimationType.Fade);
			_ToBeSavedAnimationType.Add(AnimationType.Grow);
			_ToBeSavedAnimationType.Add(AnimationType.GrowH);
			_ToBeSavedAnimationType.Add(AnimationType.GrowV);
			_ToBeSavedAnimationType.Add(AnimationType.Rotate);
			_ToBeSavedAnimationType.Add(AnimationType.Tumble);
			_ToBeSavedAnimationType.Add(AnimationType.TumbleH);
		}

		/// <summary>
		/// Initialized at declaration, so an instance built by the parameterless constructor starts
		/// with an empty list rather than null.
		/// </summary>
		private List<AnimationTypeValue> _AnimationTypeValues = new List<AnimationTypeValue>();

		public GlobalAnimationSettings()
		{
		}

		public GlobalAnimationSettings(IAnimationData globalAnimData)
		{
			_BoolValue = globalAnimData.BoolValue;
			_NumValue = (int)globalAnimData.NumValue;
			_StringValue = globalAnimData.StringValue;
			foreach (var item in _ToBeSavedAnimationType)
			{
				// Adds one entry per listed type, so a freshly captured snapshot holds 15 entries,
				// in list order, starting with Blink and ending with TumbleH.
				_AnimationTypeValues.Add(new AnimationTypeValue(item, globalAnimData.GetAnimate(item)));
			}
		}

		[XmlArray]
		public List<AnimationTypeValue> AnimationTypeValues
		{
			get { return _AnimationTypeValues; }
			set { _AnimationTypeValues = value; }
		}
	}
}
