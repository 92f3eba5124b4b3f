/*
 * Fills one stage card with its stage number, three mission descriptions and a star for each
 * cleared mission, and makes its button store that stage as current. Awake finds the scene's
 * select controller and hides the stars. UpdateItem then fills the card and wires the button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MiviTra
{
    public class StageItem : UIBehaviour
    {
        public GameObject RightArrow;

        public GameObject LeftArrow;

        [SerializeField]
        public Text uiTextStageId;

        [SerializeField]
        public Text Mission1_Detail;
        [SerializeField]
        public Text Mission2_Detail;
        [SerializeField]
        public Text Mission3_Detail;

        [SerializeField]
        public GameObject Star1;
        [SerializeField]
        public GameObject Star2;
        [SerializeField]
        public GameObject Star3;

        [HideInInspector]
        private int _stageId;

        /// <summary>
        /// Found by name in Awake, so a GameObject named SelectController with a SelectControll
        /// component must already exist when the card wakes.
        /// </summary>
        private SelectControll _selectControll;

        protected override void Awake()
        {
            base.Awake();

            _selectControll = GameObject.Find("SelectController").GetComponent<SelectControll>();
            //スターを3つとも非表示にする
            Star1.SetActive(false);
            Star2.SetActive(false);
            Star3.SetActive(false);
        }

        /// <summary>
        /// Missions are matched by Serial 1, 2 and 3, and each result is used directly, so all
        /// three serials are expected to exist. Each call adds another click listener, so it should
        /// run once per card.
        /// </summary>
        public void UpdateItem(int itemCount, StageMaster stageMaster)
        {
            _stageId = stageMaster.StageId;

            uiTextStageId.text = _stageId.ToString();

            var missionList =
                MissionManager.GetViewModels(stageMaster.BattleId, stageMaster.StageId);

            var mission1 = missionList.FirstOrDefault(x => x.Serial == 1);
            Mission1_Detail.text = mission1.Desc;
            if (mission1.IsClear)
            {
                Star1.SetActive(true);
            }
            var mission2 = missionList.FirstOrDefault(x => x.Serial == 2);
            Mission2_Detail.text = mission2.Desc;
            if (mission2.IsClear)
            {
                Star2.SetActive(true);
            }
            var mission3 = missionList.FirstOrDefault(x => x.Serial == 3);
            Mission3_Detail.text = mission3.Desc;
            if (mission3.IsClear)
            {
                Star3.SetActive(true);
            }

            var itemButton = GetComponentInChildren<Button>();
            itemButton.onClick.AddListener(SetStageId);
        }

        public void SetStageId()
        {
            // The stage id is stored in ResultManager before GetSet is called, so it is already in
            // place when the select controller proceeds.
            ResultManager.Instance.CurrentStageId = _stageId;
            _selectControll.OnLargeEnterButtonSound();
            _selectControll.GetSet();
        }
    }
}
