// Stand-in for Unity's UI (not Unity's code): texts, buttons and input fields, their events wired by the scene.
using System;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public virtual string text { get; set; } = string.Empty;
	}

	public class Button : Behaviour
	{
		/// <summary>What the scene wires to the click; the host invokes it on a tap.</summary>
		public Action onClick;
	}

	/// <summary>Its text shows as a Text does; a change calls what the scene wires to it.</summary>
	public class InputField : Text
	{
		public Action onValueChanged;

		public override string text {
			get { return base.text; }
			set {
				base.text = value;
				onValueChanged?.Invoke();
			}
		}
	}
}
