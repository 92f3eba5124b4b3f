/*
 * Forwards AnimEndCallBack to the DailyResultControll assigned in the Inspector.
 */
using UnityEngine;

namespace MiviTra
{
    public class DailyResultNewRecord : MonoBehaviour
    {
        [SerializeField]
        private DailyResultControll dailyResultControll;

        public void AnimEndCallBack()
        {
            this.dailyResultControll.AnimNewRecordEndCallBack();
        }
    }
}
