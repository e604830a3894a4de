// Stand-in for the Unity engine's UI (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems):
// not Unity's code. Setting a Slider, Toggle or Dropdown value fires onValueChanged when it changes.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_Calls.Add(call);
		public void RemoveListener(UnityAction call) => m_Calls.Remove(call);
		public void RemoveAllListeners() => m_Calls.Clear();
		public void Invoke() => new List<UnityAction>(m_Calls).ForEach(call => call());
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
		public void RemoveListener(UnityAction<T0> call) => m_Calls.Remove(call);
		public void RemoveAllListeners() => m_Calls.Clear();
		public void Invoke(T0 arg0) => new List<UnityAction<T0>>(m_Calls).ForEach(call => call(arg0));
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic { }

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		float m_Value;

		public SliderEvent onValueChanged { get; } = new SliderEvent();

		public float value
		{
			get => m_Value;
			// Any float is stored and sent without clamping, unlike Unity's Slider, which keeps
			// value between minValue and maxValue (0 to 1 by default).
			set {
				if (m_Value != value) {
					m_Value = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		bool m_IsOn;

		public ToggleEvent onValueChanged { get; } = new ToggleEvent();

		public bool isOn
		{
			get => m_IsOn;
			set {
				if (m_IsOn != value) {
					m_IsOn = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class InputField : Selectable
	{
		/// <summary>
		/// Setting text fires no event and there is no onValueChanged. Unity's InputField raises
		/// onValueChanged when its text changes.
		/// </summary>
		public string text { get; set; } = "";
	}

	public class Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;

			public OptionData(string text) { this.text = text; }
		}

		public class DropdownEvent : UnityEvent<int> { }

		int m_Value;

		public List<OptionData> options { get; set; } = new List<OptionData>();
		public DropdownEvent onValueChanged { get; } = new DropdownEvent();

		/// <summary>Kept inside the options: 0 when there are none.</summary>
		public int value
		{
			get => m_Value;
			set {
				var v = Mathf.Clamp(value, 0, Mathf.Max(options.Count - 1, 0));
				if (m_Value != v) {
					m_Value = v;
					onValueChanged.Invoke(v);
				}
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
		}

		/// <summary>Shows the chosen option's text; no caption is drawn here.</summary>
		public void RefreshShownValue() { }
	}
}

namespace UnityEngine.EventSystems
{
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class BaseEventData { }

	/// <summary>A pointer entering or leaving reaches the entries of that type.</summary>
	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers { get; set; } = new List<Entry>();

		public void OnPointerEnter(BaseEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
		public void OnPointerExit(BaseEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in new List<Entry>(triggers)) {
				if (entry.eventID == id) {
					entry.callback.Invoke(eventData);
				}
			}
		}
	}
}
