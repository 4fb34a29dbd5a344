// Stand-ins for Unity's UI (Button, Slider, Image), its EventSystem, SceneManager and the Video namespace:
// they keep what the game sets; scene loading goes through Engine.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public GameObject firstSelectedGameObject;
        public GameObject currentSelectedGameObject { get; private set; }

        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loads at the end of the frame; a scene that the host has not registered is an error.
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

namespace UnityEngine.Video
{
    // Menu imports this namespace; nothing of it is called.
    public class VideoPlayer : Behaviour { }
}
