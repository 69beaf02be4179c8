// Stand-in for Unity UI's Selectable, Button, Toggle, ToggleGroup and Slider: values, groups and events behave as in Unity; a host click presses them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour {
		public bool interactable = true;
		public Graphic targetGraphic;

		// Off when a CanvasGroup above says so, as in Unity.
		public virtual bool IsInteractable() {
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent) {
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled) {
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) break;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IHostClickable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void HostClick() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IHostClickable {
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		public ToggleGroup group;
		bool on;

		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (group != null && IsActive() && (on || (!group.AnyTogglesOn() && !group.allowSwitchOff))) {
					on = true;
					group.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}

		public void HostClick() { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class ToggleGroup : UIBehaviour {
		public bool allowSwitchOff;

		List<Toggle> Toggles() {
			List<Toggle> l = new List<Toggle>();
			foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t.group == this && t.IsActive()) l.Add(t);
			return l;
		}
		public bool AnyTogglesOn() { return Toggles().Exists(t => t.isOn); }
		/// <summary>
		/// Unlike Unity, which throws when the toggle does not belong to the group, this stub
		/// accepts any toggle.
		/// </summary>
		public void NotifyToggleOn(Toggle toggle) {
			foreach (Toggle t in Toggles()) if (t != toggle) t.isOn = false;
		}
	}

	public class Slider : Selectable {
		public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float min, max = 1f, val;
		/// <summary>
		/// A plain field here: setting it does not round the current value, whereas Unity's
		/// wholeNumbers setter re-applies the value.
		/// </summary>
		public bool wholeNumbers;

		public float minValue { get { return min; } set { min = value; this.value = val; } }
		public float maxValue { get { return max; } set { max = value; this.value = val; } }
		public float value {
			get { return val; }
			set {
				float v = Mathf.Clamp(value, min, max);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == val) return;
				val = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
