/*
 * Runs a per-frame state machine that moves balls into and out of their pool around a phase in
 * which registered colliders come back on. ChangeStatusInit starts it: the first frame calls
 * Reserve on the player and on every SecondBall. Each frame in Do then calls CanReturn on them
 * once every collider passed to AddAnimatorList is enabled or destroyed. CanEnableCollision,
 * accepted only in Do, fades the player back in and moves to End. After that the collider list is
 * emptied and the manager idles in OutOfStatus until the next ChangeStatusInit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace MiviTra {
    public class BlockManager : MonoBehaviour{
        private Status _status;

        private GameObject _player;
        /// <summary>
        /// Filled through AddAnimatorList and replaced with a new empty list when End is reached.
        /// </summary>
        private List<Collider2D> _colliderlist = new List<Collider2D>();
        public void Awake() {
            _status = Status.OutOfStatus;
        }

        private void ClearAnimatorList() {
            _colliderlist = new List<Collider2D>();
        }
        
        public void AddAnimatorList(Collider2D collider2D) {
            _colliderlist.Add(collider2D);
        }

        public void ChangeStatusInit() {
            _status = Status.Init;
        }

        // collider触れるようにする
        public void CanEnableCollision() {
            
            if (_status != Status.Do) {
                return;
            }

            _player = GameObject.FindGameObjectWithTag("Player");
            var renderer = _player.GetComponent<SpriteRenderer>();
            // Fades the player sprite's alpha to 1 over 0.1 seconds.
            renderer.DOFade(1, 0.1f);
            _status = Status.End;
        }
        
        private void Start() {
            // UpdateAsObservable runs this switch once a frame; AddTo ends the subscription when
            // this GameObject is destroyed.
            this
                .UpdateAsObservable()
                .Subscribe(_ => {
                    switch (_status) {
                        case Status.Init:
                            _player = GameObject.FindGameObjectWithTag("Player");
                            var ballPoolReserver = _player.GetComponent<IBallPoolReserver>();
                            ballPoolReserver.Reserve();

                            // 分裂したボールの回収
                            var secondBalls = GameObject.FindGameObjectsWithTag("SecondBall");
                            foreach (var secondBall in secondBalls) {
                                var secondBallPoolReserver = secondBall.GetComponent<IBallPoolReserver>();
                                secondBallPoolReserver.Reserve();
                            }
                            _status = Status.Do;
                            break;
                        case Status.Do:
                            // Unity's equality treats destroyed colliders as null, so they count
                            // as ready here. An empty list also passes, so CanReturn runs on the
                            // first Do frame and again every frame until CanEnableCollision is
                            // called.
                            var allEnabled = _colliderlist.All(x => null == x || x.enabled);
                            if (allEnabled) {
                                _player = GameObject.FindGameObjectWithTag("Player");
                                var returnReserver = _player.GetComponent<IBallPoolReserver>();
                                returnReserver.CanReturn();

                                // 分裂したボールの回収
                                var returnSecondBalls = GameObject.FindGameObjectsWithTag("SecondBall");
                                foreach (var secondBall in returnSecondBalls) {
                                    var secondBallPoolReserver = secondBall.GetComponent<IBallPoolReserver>();
                                    secondBallPoolReserver.CanReturn();
                                }
                            }

                            break;
                        case Status.End:
                            ClearAnimatorList();
                            _status = Status.OutOfStatus;
                            break;
                        case Status.OutOfStatus:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }).AddTo(gameObject);
        }

        public enum Status {
            Init,
            Do,
            End,
            OutOfStatus,
        }
    }
}
