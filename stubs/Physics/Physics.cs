// Stand-in for Unity's physics: box colliders, ray casts against them, and a plain Rigidbody.
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Transform transform;
        public Collider collider;
    }

    public class Collider : Component
    {
        private bool m_bEnabled = true;

        public bool enabled
        {
            get { return m_bEnabled; }
            set { m_bEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center = Vector3.zero;
    }

    public class Rigidbody : Component
    {
        // 不模拟物理：力按质量 1 直接化成一次位移
        public void AddForce(Vector3 force)
        {
            transform.position = transform.position + force * Time.deltaTime;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero)
            {
                return false;
            }
            bool bHit = false;
            // Only BoxCollider components are tested here; Unity's ray cast tests every collider
            // shape.
            foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                BoxCollider box = (BoxCollider)o;
                if (!box.enabled || ((1 << box.gameObject.layer) & layerMask) == 0)
                {
                    continue;
                }
                float t;
                Vector3 normal;
                if (HitBox(box, origin, dir, out t, out normal) && t <= maxDistance && (!bHit || t < hitInfo.distance))
                {
                    bHit = true;
                    hitInfo.distance = t;
                    hitInfo.point = origin + dir * t;
                    hitInfo.normal = normal;
                    hitInfo.transform = box.transform;
                    hitInfo.collider = box;
                }
            }
            return bHit;
        }

        // 射线转到盒子本地（未缩放）空间里做 slab 检测；t 仍是世界距离。起点在盒内不算命中。
        static bool HitBox(BoxCollider box, Vector3 origin, Vector3 dir, out float tNear, out Vector3 normal)
        {
            tNear = float.NegativeInfinity;
            normal = Vector3.zero;
            Transform tr = box.transform;
            Quaternion rot = tr.rotation;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 s = tr.lossyScale;
            Vector3 o = inv * (origin - tr.position);
            Vector3 d = inv * dir;
            float[] so = { o.x / s.x - box.center.x, o.y / s.y - box.center.y, o.z / s.z - box.center.z };
            float[] sd = { d.x / s.x, d.y / s.y, d.z / s.z };
            float[] half = { box.size.x * 0.5f, box.size.y * 0.5f, box.size.z * 0.5f };
            float tFar = float.PositiveInfinity;
            int nAxis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (float.IsNaN(so[i]) || float.IsInfinity(so[i]))
                {
                    return false;
                }
                if (sd[i] == 0f)
                {
                    if (so[i] < -half[i] || so[i] > half[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-half[i] - so[i]) / sd[i];
                float t2 = (half[i] - so[i]) / sd[i];
                if (t1 > t2)
                {
                    float tmp = t1;
                    t1 = t2;
                    t2 = tmp;
                }
                if (t1 > tNear)
                {
                    tNear = t1;
                    nAxis = i;
                }
                if (t2 < tFar)
                {
                    tFar = t2;
                }
            }
            if (nAxis < 0 || tNear < 0f || tNear > tFar)
            {
                return false;
            }
            float sign = sd[nAxis] > 0f ? -1f : 1f;
            Vector3 n = new Vector3(nAxis == 0 ? sign / s.x : 0f, nAxis == 1 ? sign / s.y : 0f, nAxis == 2 ? sign / s.z : 0f);
            normal = (rot * n).normalized;
            return true;
        }
    }
}
