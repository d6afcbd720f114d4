// Stand-in for TextMeshPro's texts (namespace TMPro): they hold their text, colour and font size; nothing is
// drawn. TextMeshProUGUI is the one a Canvas holds, TextMeshPro the one placed in the world.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;

        public virtual string text { get { return m_text; } set { m_text = value; } }

        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
