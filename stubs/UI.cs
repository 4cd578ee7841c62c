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

        // Setting a new value invokes onValueChanged.
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            var s = (Toggle)source;
            on = s.on;
        }
    }

    /// <summary>
    /// Empty here, so no group switches the other toggles off; in Unity a ToggleGroup keeps at most
    /// one of its toggles on.
    /// </summary>
    public class ToggleGroup : UIBehaviour
    {
    }

    public class ScrollRect : UIBehaviour
    {
    }
}
