// Stand-in for TextMesh Pro's UI components: they keep the text, the typed text and the dropdown's
// options and value (a new value runs what the scene wires to it); nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }

    public class TMP_InputField : Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : Behaviour
    {
        public class OptionData
        {
            public string text;
        }

        int selected;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        // As Unity's: a set that changes the value runs onValueChanged, from the game's code too.
        public int value
        {
            get => selected;
            set
            {
                int index = Mathf.Clamp(value, 0, System.Math.Max(0, options.Count - 1));
                if (index == selected) return;
                selected = index;
                onValueChanged.Invoke(index);
            }
        }

        public void AddOptions(List<string> optionTexts) => options.AddRange(optionTexts.Select(t => new OptionData { text = t }));
    }
}
