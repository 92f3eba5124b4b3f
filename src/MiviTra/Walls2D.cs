/*
 * Turns the rigidbody it sits on by touch swipes while in Do status, and returns any colliding
 * object that has an IBallPoolReserver to its pool. Update reads the first touch and turns the
 * drag since the last physics step into a clamped angle step, _zRot. It also asks LineManager to
 * recast a guide that is being drawn. FixedUpdate applies that step with MoveRotation and resets
 * the drag origin. The swipe guide image fades out when a touch begins and back to partial alpha
 * when it ends; ChangeToDoStatus and ChangeToOutOfStatus switch input on and off.
 */
using System;
using MiviTra;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace MiviTra {
    /// <summary>
    /// フリック操作用スクリプト
    /// </summary>
    public class Walls2D : MonoBehaviour {
        /// <summary>
        /// Degrees of turn per screen pixel of drag; MaxzRot caps the turn applied in one physics
        /// step.
        /// </summary>
        public float Coefficient = 0.5f;
        public float MaxzRot = 0.6f;
        //　コンボエフェクト格納用変数（Sprite可）
        public GameObject ComboEff;

        // 操作ガイドとして用いるSprite
        public Image SwipGuideSp;

        private Rigidbody2D _rigidbody2D;
        public Camera Camera;
        private float _swipGuideTime = .15f;
        private float _swipGuideAlphaOffset = .4f;
        /// <summary>
        /// Current guide alpha, kept between 0 and _swipGuideAlphaOffset by the fades.
        /// </summary>
        private float _swipGuideAlpha = .4f;
        private Vector3 _pos = Vector3.zero;
        private Vector3 _old_pos;
        /// <summary>
        /// 0 idle, 1 fading out, 2 fading in.
        /// </summary>
        private int _swipGuideFlag;
        /// <summary>
        /// Set only by a moved touch in the current frame; FixedUpdate rotates only while it is
        /// true.
        /// </summary>
        private bool _tap;
        private float _zRot = 0f;
        private Status _status;

        public enum Status {
            Init,
            Do,
            End,
            OutOfStatus,
        }
        /// <summary>
        /// 初期化
        /// </summary>
        public void Awake() {
            //RigidBody2Dを取得
            _rigidbody2D = GetComponent<Rigidbody2D>();

            // Starts with input off and the guide hidden until ChangeToDoStatus.
            ChangeToOutOfStatus();
        }

        public void ChangeToDoStatus() {
            SwipGuideSp.enabled = true;
            _status = Status.Do;
        }
        
        public void ChangeToOutOfStatus() {
            SwipGuideSp.enabled = false;
            _tap = false;
            _status = Status.OutOfStatus;
        }
        
        public void ResetRotation() {
            _rigidbody2D.rotation = 0;
        }

        private void FixedUpdate() {
            if (_tap) {
                _rigidbody2D.MoveRotation(_rigidbody2D.rotation - _zRot);
                // Resetting the origin after each applied step means the next angle comes only
                // from movement since this step, not from the start of the swipe.
                _old_pos = _pos;
            }
        }

        private void Update() {
            switch (_status) {
                case Status.Init:
                    break;
                case Status.Do:
                    KakoMoveRotation();
                    break;
                case Status.End:
                    break;
                case Status.OutOfStatus:
                    break;
            }
        }

        private void KakoMoveRotation() {
            // Cleared each frame, so a finger that is held but still stops the turning.
            _tap = false;

            if (Input.touchCount >= 1) {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began) {
                    _old_pos = touch.position;
                    if (_swipGuideAlpha >= 0) {
                        _swipGuideFlag = 1;
                    }
                }

                // スワイプ中
                if (touch.phase == TouchPhase.Moved) {
                    _tap = true;
                    _pos = touch.position;
                }

                // スワイプ終了
                if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
                    if (_swipGuideAlpha < 1) {
                        _swipGuideFlag = 2;
                    }
                }
            }

            //タッチ操作
            if (_tap) {
                // Touch positions and the world conversion both count y from the bottom, so the
                // side tests below pick the quadrant of the touch.
                var pos = new Vector3(this._pos.x, this._pos.y, -1f);
                var tapPos = Camera.ScreenToWorldPoint(pos);
                var coeffW = (_pos.x - _old_pos.x) * Coefficient;
                // coeffH is positive for a drag down, as coeffW is for a drag to the right.
                var coeffH = (_old_pos.y - _pos.y) * Coefficient;
                if (transform.position.x > tapPos.x) {
                    if (transform.position.y > tapPos.y) {
                        _zRot = -coeffH - coeffW;
                    }
                    else {
                        _zRot = -coeffH + coeffW;
                    }
                }
                else {
                    if (transform.position.y > tapPos.y) {
                        _zRot = coeffH - coeffW;
                    }
                    else {
                        _zRot = coeffH + coeffW;
                    }
                }
            }

            // 回転速度制限
            if (Math.Abs(_zRot) > MaxzRot) {
                // Example: with Coefficient 0.5, a 10-pixel drag right with the finger right of
                // and above the body gives 5, clamped here to 0.6.
                _zRot = Math.Sign(_zRot) * MaxzRot;
            }

            // Any nonzero turn invalidates the drawn guide, so it is recast.
            if (_tap && Math.Abs(_zRot) > 0) {
                SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusIfDoToInit();
            }

            //　操作ガイドの Sprite Alpha値更新
            switch (_swipGuideFlag) {
                case 1:
                    // The rate is 1/0.15, about 6.7 alpha per second, so fading from 0.4 to 0
                    // takes about 0.06 seconds.
                    _swipGuideAlpha -= 1 / _swipGuideTime * Time.deltaTime;
                    if (_swipGuideAlpha < 0) {
                        _swipGuideAlpha = 0;
                        _swipGuideFlag = 0;
                    }

                    SwipGuideSp.color = new Color(1, 1, 1, _swipGuideAlpha);

                    break;
                case 2:
                    _swipGuideAlpha += 1 / _swipGuideTime * Time.deltaTime;
                    if (_swipGuideAlpha > _swipGuideAlphaOffset) {
                        _swipGuideAlpha = _swipGuideAlphaOffset;
                        _swipGuideFlag = 0;
                    }

                    SwipGuideSp.color = new Color(1, 1, 1, _swipGuideAlpha);

                    break;
            }
        }

        /// <summary>
        /// Called for anything hitting this body; objects without an IBallPoolReserver are left
        /// alone.
        /// </summary>
        public void OnCollisionEnter2D(Collision2D collision) {
            var reserver = collision.transform.GetComponent<IBallPoolReserver>();
            if (reserver != null) {
                reserver.Return();
            }
        }
    }
}
