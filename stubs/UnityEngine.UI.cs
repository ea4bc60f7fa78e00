// Stand-in for Unity's UI and event types (UnityEngine.UI, UnityEngine.Events): only the members
// that src/ calls. Nothing is drawn; a host reads the texts and presses the buttons itself.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			listeners.Add(call);
		}

		public void RemoveAllListeners() {
			listeners.Clear();
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray()) {
				call(arg0);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	/// <summary>
	/// Setting a different value fires onValueChanged with it.
	/// </summary>
	public class Slider : Behaviour
	{
		float current;

		public Events.UnityEvent<float> onValueChanged = new Events.UnityEvent<float>();

		public float value {
			get { return current; }
			set {
				if (value != current) {
					current = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}
}
