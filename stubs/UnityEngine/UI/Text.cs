// Stand-in for Unity's UnityEngine.UI.Text (the engine is not available here): only the text it shows.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        /// <summary>
        /// Unity's Text derives from MaskableGraphic; this stub holds only the text.
        /// </summary>
        public string text = string.Empty;
    }
}
