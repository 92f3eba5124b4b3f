/*
 * Picks the look of the result mission window from the current battle id. Ids up to 10 get the
 * normal sprite and keep BattleNum. Ids 11 to 14 get the extra sprite, and ids from 15 up the
 * final sprite. Both of those hide BattleNum and show the looked-up name instead.
 */
using UnityEngine;

namespace Mivitra
{
    using MiviTra;
    public class ResultMissionWindow : MonoBehaviour
    {
        [SerializeField]
        private Sprite normal;
        [SerializeField]
        private Sprite extra;
        [SerializeField]
        private Sprite final;

        [SerializeField]
        private UnityEngine.UI.Image WindowImage;
        [SerializeField]
        private UnityEngine.UI.Text KakoisanName;
        [SerializeField]
        private UnityEngine.UI.Text BattleNum;

        void Start()
        {
            int currentKakoisanId = SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId;
            // The name is looked up for every id, including those shown with the normal sprite.
            string kakoisanName = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(currentKakoisanId).Name;
            if(currentKakoisanId <= 10)
            {
                // Normal battles leave BattleNum and KakoisanName as the prefab set them; zero and
                // negative ids land here too.
                WindowImage.sprite = normal;
            }
            else if(currentKakoisanId > 10 && currentKakoisanId < 15)
            {
                // Reached only for ids above 10: 11 to 14 come here, and 15 and up go to the final
                // branch.
                WindowImage.sprite = extra;
                BattleNum.enabled = false;
                this.KakoisanName.enabled = true;
                this.KakoisanName.text = kakoisanName;
            }
            else
            {
                WindowImage.sprite = final;
                BattleNum.enabled = false;
                this.KakoisanName.enabled = true;
                this.KakoisanName.text = kakoisanName;
            }
        }
    }
}
