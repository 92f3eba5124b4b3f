using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Records where the guide ball (tagged BallGuide) bounced, for LineManager.
    /// </summary>
    public class BallGuide : MonoBehaviour
    {
        /// <summary>
        /// A reflection point and the instance id of the collider hit there; a zero Position is an
        /// empty slot.
        /// </summary>
        public struct RefrectInfo
        {
            public Vector2 Position;
            public int InstanceId;
        }

        private readonly RefrectInfo[] _vertex = new RefrectInfo[3];
        private int _count;

        public RefrectInfo[] GetVertex()
        {
            return _vertex;
        }

        void OnCollisionEnter2D(Collision2D collision)
        {
            _vertex[_count % _vertex.Length] = new RefrectInfo
            {
                Position = new Vector2(transform.position.x, transform.position.y),
                InstanceId = collision.collider.GetInstanceID()
            };
            _count++;
        }
    }
}
