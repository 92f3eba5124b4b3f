/*
 * Drives an HP gauge that has a fill image and a number. Init counts the gauge up from 0 to a
 * maximum through a per-frame subscription that stops itself when full. Atack sets both values
 * directly. Awake and SetUp reset the gauge to empty, and SetUp also cancels a count that is still
 * running.
 */
namespace MiviTra
{
    using System;
    using UniRx;
    using UniRx.Triggers;
    using UnityEngine;
    using UnityEngine.UI;

    public class KakoisanHP : MonoBehaviour
    {
        public Image HpBody;

        public Text HpNum;

        private float _hpnumMax;

        private float _hpnum;

        // HP 変化中、コールバックメソッドを呼び続ける
        private IDisposable _interval;

        public void Awake()
        {
            this.HpBody.fillAmount = 0;
            this.HpNum.text = "0";
        }

        public void SetUp()
        {
            if (_interval != null)
            {
                _interval.Dispose();
            }
            this.HpBody.fillAmount = 0;
            this.HpNum.text = "0";
        }

        public void Init(int hpNum)
        {
            this._hpnumMax = hpNum;
            this._hpnum = 0;

            // Rate per second that reaches the maximum in 1.5 s: a maximum of 300 gives 200 per
            // second. The rate is at least 1, so a maximum of 1 fills in 1 second.
            float plus = this._hpnumMax / 1.5f;

            if(plus < 1.0f)
            {
                plus = 1.0f;
            }

            // 時間経過でカウントさせる;
            this._interval = this.UpdateAsObservable().Subscribe(_ => this.Plus(plus * Time.deltaTime)).AddTo(this.gameObject);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE005");
        }

        public void Atack(int kakoiLife, float amount)
        {
            // While Init's count is still running, the next frame's Plus overwrites these values.
            this.HpBody.fillAmount = amount;
            this.HpNum.text = kakoiLife.ToString();
        }


        private void Plus(float plus)
        {
            if(this._hpnumMax > this._hpnum)
            {
                this._hpnum += plus;
                // The count is truncated before dividing, so the fill moves in whole steps: 150.7
                // of 300 gives 150/300 = 0.5.
                this.HpBody.fillAmount = (int)this._hpnum / this._hpnumMax;
                this.HpNum.text = this._hpnum.ToString("00");
            }
            else
            {
                // Clamps any overshoot to the maximum, then ends the per-frame subscription.
                this._hpnum = this._hpnumMax;
                this.HpBody.fillAmount = 1.0f;
                this.HpNum.text = this._hpnum.ToString("00");
                this._interval.Dispose();
            }
        }
    }
}
