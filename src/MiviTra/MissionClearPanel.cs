/*
 * Passes the end of its animation on to the linked ResultControll by calling MissionUpdate.
 */
using UnityEngine;

namespace MiviTra
{
    public class MissionClearPanel : MonoBehaviour
    {
        [SerializeField]
        private ResultControll resultControll;

        public void AnimationEnd()
        {
            resultControll.MissionUpdate();
        }
    }
}
