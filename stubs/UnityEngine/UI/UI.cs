// Stand-in for Unity's UnityEngine.UI (Unity can't be had here); components hold state, clicks come from Press().
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }

        // Interactable when it and every CanvasGroup above it (up to one ignoring parents) allow it.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }

        // What the EventSystem does on a click: every IPointerClickHandler on the object, this one first.
        protected void ClickHandlers()
        {
            PointerEventData data = new PointerEventData(EventSystem.current);
            if (this is IPointerClickHandler self) self.OnPointerClick(data);
            foreach (Component c in GetComponents<Component>())
            {
                if (c != this && c is IPointerClickHandler h && (!(c is Behaviour b) || b.enabled)) h.OnPointerClick(data);
            }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }

        // Host: a click as the EventSystem would deliver it (only on an active, enabled, interactable button).
        public void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            ClickHandlers();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool on;
        ToggleGroup grp;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => on;
            set => Set(value, true);
        }

        public ToggleGroup group
        {
            get => grp;
            set { SetToggleGroup(value); }
        }

        // As Unity: registered with its group only while active and enabled.
        void SetToggleGroup(ToggleGroup newGroup)
        {
            if (grp != null) grp.UnregisterToggle(this);
            grp = newGroup;
            if (grp != null && IsActive())
            {
                grp.RegisterToggle(this);
                if (on) grp.NotifyToggleOn(this);
            }
        }

        protected override void OnEnable() { SetToggleGroup(grp); }

        protected override void OnDisable()
        {
            if (grp != null) grp.UnregisterToggle(this);
        }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        // Unity's Toggle.Set: in a group without allowSwitchOff the last one on stays on (and still notifies).
        void Set(bool value, bool sendCallback)
        {
            if (on == value) return;
            on = value;
            if (grp != null && grp.isActiveAndEnabled && IsActive())
            {
                if (on || (!grp.AnyTogglesOn() && !grp.allowSwitchOff))
                {
                    on = true;
                    grp.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(on);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }

        // Host: a click as the EventSystem would deliver it (only on an active, enabled, interactable toggle).
        public void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            ClickHandlers();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        // Unity's EnsureValidState at Start: without allowSwitchOff one toggle is on, never more than one.
        void Start()
        {
            if (!allowSwitchOff && !AnyTogglesOn() && toggles.Count != 0) toggles[0].isOn = true;
            List<Toggle> active = toggles.FindAll(t => t.isOn);
            for (int i = 1; i < active.Count; i++) active[i].isOn = false;
        }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
