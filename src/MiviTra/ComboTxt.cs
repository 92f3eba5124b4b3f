/*
 * Floating damage number taken from the "Crashes" pool; it rises slowly each frame and schedules
 * its own return to the pool shortly after it appears.
 */
using UnityEngine;
using System;
using PathologicalGames;

namespace MiviTra
{
    public class ComboTxt : MonoBehaviour
    {
        public TextMesh Text;

        private int _count;

        public void Awake()
        {
            PoolManager.Pools["Crashes"].Despawn(transform, 1.0f);
        }

        public void Update()
        {
            _count++;
            // 0.005 units per frame, so the rise speed follows the frame rate.
            transform.position += Vector3.up * 0.005f; 
        }

        public void SetDamage(int damage)
        {
            Text.text = String.Format("{0}", damage);
        }

        public void OnSpawned()
        {
            _count = 0;
            // Each spawn schedules a despawn 0.9 seconds later; Awake schedules one after 1.0
            // second when the object is first created.
            PoolManager.Pools["Crashes"].Despawn(transform, 0.9f);
        }
    }
}
