// Stand-in for UnityEngine.Camera: a field of view and a plain perspective projection, no rendering.
namespace UnityEngine
{
    /// <summary>
    /// Unity's version uses the camera's viewport rect and projection matrix; this stub always
    /// projects onto the full screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        // 屏幕中心到边的纵向焦距（像素）
        float Focal()
        {
            return Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal();
            return new Vector3(Screen.width * 0.5f + l.x / l.z * f, Screen.height * 0.5f + l.y / l.z * f, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float f = Focal();
            Vector3 l = new Vector3((position.x - Screen.width * 0.5f) * position.z / f, (position.y - Screen.height * 0.5f) * position.z / f, position.z);
            return transform.position + transform.rotation * l;
        }
    }
}
