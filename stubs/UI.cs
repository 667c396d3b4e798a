// Stand-in of the game engine's scene manager, UI, event system and text parts, not the engine itself.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => Host.nextScene = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public System.Action onClick; // host side: what a click calls
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        public GameObject currentSelectedGameObject;

        void OnEnable() => current = this;

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
        public UnityEngine.Color color = new UnityEngine.Color(1, 1, 1);
    }

    public class TextMeshProUGUI : TMP_Text { }
}
