// Stand-in for the engine's UI and TextMeshPro controls: each holds its value only; the scene
// (example/) sends the events that the real controls would send.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
        public List<OptionData> options = new List<OptionData>();

        public void ClearOptions()
        {
            options.Clear();
            value = 0;
        }

        public void AddOptions(List<string> names)
        {
            options.AddRange(names.Select(name => new OptionData(name)));
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }
}
