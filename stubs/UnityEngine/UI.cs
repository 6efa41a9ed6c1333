// Stand-in for the game engine (not the engine): UI controls, the event system and the keyboard
// input module. Nothing is drawn; controls keep their values and fire their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
    [Serializable]
    public struct ColorBlock {
        public Color normalColor, highlightedColor;
        public float colorMultiplier;
    }

    [Serializable]
    public struct SpriteState { }

    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Image : Graphic {
        public Sprite sprite;
    }

    public class Text : Graphic {
        public string text = "";
        public Font font;
        public FontStyle fontStyle;
        public int fontSize = 14;
        /// <summary>No font metrics here: half the font size per character.</summary>
        public float preferredWidth => (text ?? "").Length * fontSize * 0.5f;
    }

    public class Selectable : Behaviour {
        public ColorBlock colors;
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable {
        [SerializeField] bool m_IsOn = true;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable {
        /// <summary>
        /// These defaults differ from Unity's Slider, which starts with a 0 to 1 range and
        /// wholeNumbers off. Here a new slider spans 0 to 10 in whole steps.
        /// </summary>
        public float minValue = 0, maxValue = 10;
        public bool wholeNumbers = true;
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value {
            get { return m_Value; }
            set {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.RoundToInt(value) : value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable {
        [Serializable]
        public class OptionData {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public Text captionText;
        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; refresh(); } }
        public int value {
            get { return m_Value; }
            set {
                int v = Mathf.Clamp(value, 0, m_Options.Count - 1);
                if (v == m_Value) return;
                m_Value = v;
                refresh();
                onValueChanged.Invoke(v);
            }
        }
        void refresh() {
            if (captionText && m_Options.Count > 0) captionText.text = m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text;
        }
    }
}

namespace UnityEngine.EventSystems {
    using UnityEngine.UI;

    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour {
        public static EventSystem current;
        GameObject selected;
        public GameObject currentSelectedGameObject => selected ? selected : null;

        void OnEnable() { current = this; }

        public void SetSelectedGameObject(GameObject go) {
            if (go == currentSelectedGameObject) return;
            selected = go;
            // Only the newly selected object hears OnSelect. Unity also sends OnDeselect to the
            // object losing the selection.
            if (go) foreach (var h in go.GetComponents<ISelectHandler>()) h.OnSelect(new BaseEventData());
        }
    }

    public class BaseInputModule : UIBehaviour { }

    /// <summary>Keys move the selection: up/down among the active selectables in hierarchy order,
    /// left/right step a slider or dropdown, submit clicks a button or flips a toggle.</summary>
    public class StandaloneInputModule : BaseInputModule {
        public string horizontalAxis = "Horizontal", verticalAxis = "Vertical", submitButton = "Submit", cancelButton = "Cancel";

        void Update() {
            var es = EventSystem.current;
            var sel = es ? es.currentSelectedGameObject : null;
            if (!sel) return;
            if (Input.GetButtonDown(submitButton)) {
                var button = sel.GetComponent<Button>();
                var toggle = sel.GetComponent<Toggle>();
                if (button && button.interactable) button.onClick.Invoke();
                else if (toggle && toggle.interactable) toggle.isOn = !toggle.isOn;
                return;
            }
            if (Input.GetButtonDown(verticalAxis)) {
                // Unity picks the next control by screen position. This stub steps through active,
                // interactable selectables in hierarchy order and stops at either end rather than
                // wrapping.
                var all = Host.objects.Where(o => o.live && o.transform.parent == null).SelectMany(o => o.GetComponentsInChildren<Selectable>())
                    .Where(s => s.isActiveAndEnabled && s.interactable).ToList();
                int i = all.FindIndex(s => s.gameObject == sel);
                int next = i + (Input.GetAxisRaw(verticalAxis) < 0 ? 1 : -1);
                if (i >= 0 && next >= 0 && next < all.Count) es.SetSelectedGameObject(all[next].gameObject);
            } else if (Input.GetButtonDown(horizontalAxis)) {
                int step = Input.GetAxisRaw(horizontalAxis) > 0 ? 1 : -1;
                var slider = sel.GetComponent<Slider>();
                var drop = sel.GetComponent<Dropdown>();
                if (slider && slider.interactable) slider.value += step * (slider.wholeNumbers ? 1 : (slider.maxValue - slider.minValue) / 10);
                else if (drop && drop.interactable) drop.value += step;
            }
        }
    }
}
