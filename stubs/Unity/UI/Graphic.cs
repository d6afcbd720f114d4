// Stand-in for the UI package's Graphic and Image (UnityEngine.UI): they hold their colour and sprite;
// nothing is drawn. rectTransform is the object's transform when the object was made with a
// RectTransform (new GameObject(nom, typeof(RectTransform), ...), or that type given to Moteur.Prefab/Enfant).
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
    }
}
