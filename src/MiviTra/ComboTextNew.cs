/*
 * Shows the current combo count from ResultManager as text and destroys its own object on the
 * Update after AnimationFinish is called.
 */
using System;
using UnityEngine;
using DG.Tweening;

namespace MiviTra
{
    public class ComboTextNew : MonoBehaviour
    {
        public UnityEngine.UI.Text Text;

        private bool _isAnimationFinish = false;

        public void Awake()
        {
            // Set in Awake, so the text holds the combo value from when the object was created and
            // ignores later changes.
            this.Text.text = String.Format("{0}連", MiviTra.SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo);
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Destroy is deferred to Update, so the object survives until the next frame after the
            // flag is set.
            if(this._isAnimationFinish)
            {
                Destroy(this.gameObject);
            }
        }

        public void AnimationFinish()
        {
            this._isAnimationFinish = true;
        }
    }
}
