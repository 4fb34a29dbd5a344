// Stand-in for TextMesh Pro's UI components: they keep the text, the typed text and the dropdown's
// options and value; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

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

        public int value { get => selected; set => selected = Mathf.Clamp(value, 0, System.Math.Max(0, options.Count - 1)); }

        public void AddOptions(List<string> optionTexts) => options.AddRange(optionTexts.Select(t => new OptionData { text = t }));

    }
}
