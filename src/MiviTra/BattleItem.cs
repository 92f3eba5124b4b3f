/*
 * A battle button in the selection list. UpdateItem shows the master's battle id in the Battle_num
 * text and wires the button to SetBattleId. SetBattleId stores that id as ResultManager's current
 * battle, plays the enter sound and moves SelectControll on with GoToSelect3.
 */
using Unity.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MiviTra
{
    public class BattleItem : UIBehaviour
    {
        private SelectControll _selectControll;
        private int _battleId;
        public Sprite BattleFrameImg;

        protected override void Awake()
        {
            base.Awake();
            // The controller is found by object name, so the scene must contain an object called
            // SelectController with a SelectControll component.
            _selectControll = GameObject.Find("SelectController").GetComponent<SelectControll>();
        }

        public void UpdateItem(int battleId, KakoiSanMaster kakoiSanMaster)
        {
            var battleNumText = gameObject.Child("BattleFrame/Battle_num").GetComponent<Text>();
            battleNumText.text = kakoiSanMaster.BattleId.ToString();
            _battleId = kakoiSanMaster.BattleId;
            var btn = gameObject.GetComponentInChildren<Button>();
            btn.onClick.AddListener(SetBattleId);
        }

        public void SetBattleId()
        {
            SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId = _battleId;
            _selectControll.OnEnterButtonSound();
            _selectControll.GoToSelect3();
        }
    }
}
