// Part of the stand-in for the Unity engine: an orthographic camera looking straight down (-Y),
// centred on its position, over a 960x640 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (GameObject go in Engine.SceneObjects())
                {
                    if (!go.activeInHierarchy) continue;
                    foreach (Component c in go.components)
                    {
                        if (!(c is Camera cam) || !cam.enabled) continue;
                        if (go.tag == "MainCamera") return cam;
                        first = first ?? cam;
                    }
                }
                // Unity gives null when no enabled camera is tagged MainCamera; this stub falls
                // back to the first enabled camera found.
                return first;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 c = transform.position;
            float x = c.x + (position.x / Screen.width * 2f - 1f) * HalfWidth;
            float z = c.z + (position.y / Screen.height * 2f - 1f) * orthographicSize;
            return new Ray(new Vector3(x, c.y, z), Vector3.down);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(((position.x - c.x) / HalfWidth + 1f) / 2f * Screen.width,
                               ((position.z - c.z) / orthographicSize + 1f) / 2f * Screen.height,
                               c.y - position.y);
        }
    }
}
