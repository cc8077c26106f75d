// Stand-in for UnityEngine.UI.InputField: the text it holds (never null), onEndEdit for whoever ends an
// edit, and Select/ActivateInputField recording that the field is selected and focused.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        string content = "";
        internal bool focused;

        public string text { get { return content; } set { content = value ?? ""; } }
        public UnityEvent<string> onEndEdit { get; set; } = new UnityEvent<string>();

        public void ActivateInputField() { focused = true; }
    }
}
