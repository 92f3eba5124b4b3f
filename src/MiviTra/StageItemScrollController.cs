using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MiviTra
{
    /// <summary>
    /// Builds one StageItem per unlocked stage of the current battle, lowest stage first, each
    /// time the stage list is shown.
    /// </summary>
    public class StageItemScrollController : MonoBehaviour
    {
        private readonly List<StageItem> _items = new List<StageItem>();

        private void OnEnable()
        {
            foreach (var item in _items)
            {
                Destroy(item.gameObject);
            }
            _items.Clear();

            var battleId = SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId;
            var repository = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.StageMasterCacheRepository;
            var masters = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser.StageIdList(battleId)
                .Select(stageId => repository.FindById(battleId, stageId))
                .OrderBy(x => x.StageId)
                .ToList();

            var prefab = Resources.Load("Prefabs/Select/StageItem");
            for (var i = 0; i < masters.Count; i++)
            {
                var stageItemObj = Instantiate(prefab) as GameObject;
                stageItemObj.transform.SetParent(transform, false);
                var stageItem = stageItemObj.GetComponent<StageItem>();
                stageItem.UpdateItem(i, masters[i]);
                // Every item but the last gets a right arrow and every item but the first a left
                // arrow.
                stageItem.RightArrow.SetActive(i < masters.Count - 1);
                stageItem.LeftArrow.SetActive(i > 0);
                _items.Add(stageItem);
            }
        }

        /// <summary>
        /// Scrolls the list so that the item at index is in the centre.
        /// </summary>
        public void SetCenterItem(int index)
        {
            var scrollRect = GetComponent<ScrollRect>();
            if (scrollRect == null && transform.parent != null)
            {
                scrollRect = transform.parent.GetComponent<ScrollRect>();
            }
            if (scrollRect == null || _items.Count < 2)
            {
                return;
            }
            scrollRect.horizontalNormalizedPosition = (float)Math.Min(index, _items.Count - 1) / (_items.Count - 1);
        }
    }
}
