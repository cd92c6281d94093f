// Stand-in for Unity's Selectable, Button, Toggle and ToggleGroup (UnityEngine.UI): no input of
// their own; the engine's click invokes onClick or sets isOn like a tap would.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOn_;
        private ToggleGroup group_;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public ToggleGroup group
        {
            get { return group_; }
            set { SetToggleGroup(value, true); }
        }

        public bool isOn
        {
            get { return isOn_; }
            set { Set(value); }
        }

        // As in Unity: an active toggle registers with its group; turning one on turns the others
        // off, and in a group without allowSwitchOff the last one on turns back on (and still
        // reports true).
        private void SetToggleGroup(ToggleGroup newGroup, bool setMember)
        {
            if (group_ != null)
            {
                group_.UnregisterToggle(this);
            }
            if (setMember)
            {
                group_ = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (isOn_)
                {
                    newGroup.NotifyToggleOn(this);
                }
            }
        }

        private void Set(bool value)
        {
            if (isOn_ == value)
            {
                return;
            }
            isOn_ = value;
            if (group_ != null && group_.IsActive() && IsActive())
            {
                if (isOn_ || (!group_.AnyTogglesOn() && !group_.allowSwitchOff))
                {
                    isOn_ = true;
                    group_.NotifyToggleOn(this);
                }
            }
            onValueChanged.Invoke(isOn_);
        }

        protected override void OnEnable()
        {
            SetToggleGroup(group_, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        // Filled at run time by the toggles themselves; not copied with the object.
        [NonSerialized]
        private List<Toggle> toggles_;

        private List<Toggle> toggles
        {
            get { return toggles_ ?? (toggles_ = new List<Toggle>()); }
        }

        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        public void UnregisterToggle(Toggle toggle)
        {
            toggles.Remove(toggle);
        }

        // Turns every other toggle of the group off.
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != toggle)
                {
                    t.isOn = false;
                }
            }
        }

        public bool AnyTogglesOn()
        {
            return toggles.Exists(t => t.isOn);
        }
    }
}
