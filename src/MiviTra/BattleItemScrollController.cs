/*
 * Builds the battle list when the scene starts. It looks up a master for each battle id in the
 * player's save, sorts them by battle id from highest to lowest, and instantiates each master's
 * ButtonName prefab under this transform. When there is more than one item, arrow prefabs are
 * added inside each item's BattleFrame to point toward its neighbours.
 */
using System.Linq;
using Unity.Linq;
using UnityEngine;

namespace MiviTra
{
    public class BattleItemScrollController : MonoBehaviour
    {
        private void Start()
        {
            var ids = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.BattleIdList();
            var masters = ids.Select(id => SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoiSanMasterCacheRepository.FindById(id)).ToList();
            // Example: saved ids 1, 3, 2 produce items in the order 3, 2, 1.
            masters = masters.OrderByDescending(x => x.BattleId).ToList();

            GameObject arrowDown = Resources.Load("Prefabs/Select/ArrowDown") as GameObject;
            GameObject arrowUp = Resources.Load("Prefabs/Select/ArrowUP") as GameObject;


            for (var i = 0; i < masters.Count; i++)
            {
                var kakoiSanMaster = masters[i];
                var obj = Resources.Load(kakoiSanMaster.ButtonName);
                var battleItemObj =  Instantiate(obj) as GameObject;
                var battleItem = battleItemObj.GetComponent<BattleItem>();
                battleItemObj.transform.SetParent(transform, false);
                battleItem.UpdateItem(kakoiSanMaster.BattleId,kakoiSanMaster);
                // With three items, i=0 gets only a down arrow, i=1 gets both and i=2 gets only an
                // up arrow. A single item gets no arrows.
                if (masters.Count == 1)
                    continue;

                var frame = battleItemObj.Child("BattleFrame");
                if (i < masters.Count - 1)
                {
                    var arrowDownObj = Instantiate(arrowDown);
                    arrowDownObj.transform.SetParent(frame.transform, false);
                }

                if (i > 0)
                {
                    var arrowUpObj = Instantiate(arrowUp);
                    arrowUpObj.transform.SetParent(frame.transform, false);
                }

            }
        }
    }
}
