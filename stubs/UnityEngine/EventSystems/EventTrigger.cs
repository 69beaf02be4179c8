// Stand-in for Unity's EventTrigger: a pointer pressed or lifted on its object runs the entries of that type.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	public enum EventTriggerType { PointerDown, PointerUp }

	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		public class Entry {
			public EventTriggerType eventID = EventTriggerType.PointerDown;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData eventData) {
			foreach (Entry e in triggers) if (e.eventID == id) e.callback.Invoke(eventData);
		}

		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
	}
}
