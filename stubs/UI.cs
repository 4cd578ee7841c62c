// Stand-in for UnityEngine.UI: Graphic, Image, Text, Selectable, Button, Toggle, ToggleGroup and ScrollRect (Unity is not available here).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            var s = (Graphic)source;
            color = s.color;
            raycastTarget = s.raycastTarget;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            var s = (Image)source;
            sprite = s.sprite;
            fillAmount = s.fillAmount;
        }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            text = ((Text)source).text;
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            interactable = ((Selectable)source).interactable;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();

        bool on = true;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                if (value != null && !value.toggles.Contains(this)) value.toggles.Add(this);
            }
        }

        // Setting a new value invokes onValueChanged; inside an active group, turning one on turns the others off.
        public bool isOn
        {
            get => on;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        void Set(bool value, bool sendCallback)
        {
            if (on == value) return;
            on = value;
            if (toggleGroup != null && toggleGroup.isActiveAndEnabled && isActiveAndEnabled)
            {
                if (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff))
                {
                    on = true;
                    toggleGroup.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback) onValueChanged.Invoke(on);
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            var s = (Toggle)source;
            on = s.on;
            group = cloner.Map(s.toggleGroup);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in toggles)
                if (t.isActiveAndEnabled && t.isOn) return true;
            return false;
        }

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle || !t.isActiveAndEnabled) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            allowSwitchOff = ((ToggleGroup)source).allowSwitchOff;
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }
}
