/*
 * A breakable block that loses one Life each time a collider other than the ball guide stops
 * touching it, and ignores further contacts for one second after each hit. Start records the
 * renderer's original colour. Each hit starts a colour tween; when the tween completes, it either
 * swaps in the damage sprite or restores that colour. The hit that brings Life to zero spawns the
 * crash prefab, asks LineManager to restart a guide that is being drawn, and destroys the block.
 */
using UnityEngine;
using System;
using DG.Tweening;
using MiviTra;
using UniRx;

public class KakoBlock : MonoBehaviour{
    public GameObject Clash_prefab;
    public bool UnBrakeble;
    public int Life;

    private Color _sorceColor;
    private SpriteRenderer _targetSpriteRenderer;
    public  Sprite DamegeTexture;

    /// <summary>
    /// Non-null while the one-second no-damage window runs; OnCollisionExit2D checks it, and the
    /// timer's own callback disposes it and sets it back to null.
    /// </summary>
    private IDisposable _starTime;
    /// ===============================
    /// 色変更に関するフィールド
    /// ===============================
    /// <summary>
    /// 時間をかけて何色までもっていくか
    /// </summary>
    public Color targetColor = Color.white;
    /// <summary>
    /// 変更が完了するまでの時間(秒)
    /// </summary>
    private float tweenDuration = .2f;

    private void Start() {
        _targetSpriteRenderer = GetComponent<SpriteRenderer>();
        _sorceColor = _targetSpriteRenderer.color;
        // A block placed with Life below 2 shows the damage sprite in white from its first frame.
        if (Life < 2) {
            _targetSpriteRenderer.color = Color.white;
            _targetSpriteRenderer.sprite = DamegeTexture;
        }
    }

    private void DamageEffect() {
        //ライフ3つ以上想定したら色変えて戻すで行けるが2の時点でちょっとチカチカする感じあるので白にしたらバレる様に
        //後色変換の一定時間はダメージ受けない様にする
        _targetSpriteRenderer.DOColor(targetColor, tweenDuration).OnComplete(OnColorCompleteCallback);
        if (_starTime != null) {
            _starTime.Dispose();
            _starTime = null;
        }

        _starTime = Observable.Timer(TimeSpan.FromSeconds(1f))
            .Subscribe(_ => {
                _starTime.Dispose();
                _starTime = null;
            }).AddTo(gameObject);
    }

    private void OnColorUpdated(Color color) {
        _targetSpriteRenderer.color = color;
    }

    private void OnColorCompleteCallback() {
        if (Life < 2) {
            _targetSpriteRenderer.sprite = DamegeTexture;
            _targetSpriteRenderer.material.color = Color.white;
        }
        else {
            _targetSpriteRenderer.material.color = _sorceColor;
        }
    }

    public void OnCollisionExit2D(Collision2D collision) {
        if (collision.gameObject.CompareTag("BallGuide")) {
            return;
        }

        if (_starTime != null) {
            return;
        }

        if (UnBrakeble) {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE013");
            return;
        }        
        // Example: Life 2 drops to 1 here, plays SE012 and keeps the block; the next counted exit,
        // at least a second later, drops it to 0 and destroys it.
        Life--;
        DamageEffect();
        if (Life > 0) {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE012");
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE011");
        //かこの破壊
        Instantiate(Clash_prefab, transform.position, transform.rotation);
        SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusIfDoToInit();

        // このかこを破壊
        Destroy(this.gameObject);
    }
}
