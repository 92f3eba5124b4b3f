/*
 * Drives a launched 2D physics ball through a status machine. Start sets the launch direction and
 * arrow rotation. Update waits after Init, launches on Start with an impulse and a per-second
 * block countdown, and during Do switches the LineManager guide line. FixedUpdate keeps the speed
 * between MinSpeed and MaxSpeed × OffSet × block multiplier. Collisions raise OffSet, reset the
 * combo, restart the countdown and nudge the ball out of repeated Block03 bounces. Bigger and
 * BlockEffect are power-ups timed by UniRx timers tied to the GameObject, and Stop clears them and
 * waits for the next launch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Unity.Linq;
using UniRx;
using UnityEngine;

namespace MiviTra
{
    public class Ball2D : BallBase
    {
        /// <summary>
        /// Instantiated at the ball's position on every collision, whatever was hit.
        /// </summary>
        public GameObject RefrectPrefab;
        /// <summary>
        /// Unit launch direction chosen in Start; the Start status applies it as an impulse scaled
        /// by Speed.
        /// </summary>
        private Vector2 _direction = Vector2.zero;
        private float _currentSpeed;
        private Rigidbody2D _rigidbody;
        private GameObject _arrow;
        /// <summary>
        /// Handle of the running Countdown, kept so a block hit or a relaunch can stop it before
        /// starting a new one.
        /// </summary>
        private Coroutine _coroutine;
        private IDisposable _blockEffector;
        private IDisposable _biggerEffector;
        /// <summary>
        /// Scale captured in Start; UndoBigger tweens back to it.
        /// </summary>
        private Vector3 _scale;
        private SpriteRenderer _spriteRenderer;
        /// <summary>
        /// Number of Block03 hits in a row; any other collision resets it to 0.
        /// </summary>
        private int _garbageBlockCount;

        /// <summary>
        /// Speed multiplier: 1 normally, 1.5 for 3 seconds after BlockEffect. It is applied both to
        /// the FixedUpdate cap and to the collision speed resets.
        /// </summary>
        private float _spBlockEffect = 1.0f;
        /// <summary>
        /// Last non-zero velocity, used to restore direction when speed falls under MinSpeed and
        /// compared in the Block03 check.
        /// </summary>
        private Vector2 _lastVel = Vector2.zero;
        /// <summary>
        /// Seconds left before the guide may be drawn without IsViewGuide; replaced by BlockTimer
        /// on launch and on each Block01/Block02 hit.
        /// </summary>
        private int _blockTimer = 15;
        private bool _isBigger;

        /// <summary>
        /// Loads every sprite in the resource sheet on each call and returns the first one with the
        /// given name, or null if none matches.
        /// </summary>
        public Sprite GetSprite(string fileName, string spriteName)
        {
            var sprites = Resources.LoadAll<Sprite>(fileName);
            return Array.Find(sprites, sprite => sprite.name.Equals(spriteName));
        }

        public void Awake()
        {
            _spriteRenderer = GetComponent<SpriteRenderer>();
            _rigidbody = GetComponent<Rigidbody2D>();
            // Child comes from Unity.Linq and looks up the direct child named BallArrow.
            _arrow = gameObject.Child("BallArrow");
        }

        /// <summary>
        /// The arrow's rotation follows the launch direction: left is 270°, right 90°, up 180°, and
        /// down keeps the prefab's own rotation. Any other Direction throws.
        /// </summary>
        void Start()
        {
            _scale = transform.localScale;
            ballStatus = BallStatus.Init;
            switch (Direction)
            {
                case global::Direction.left:
                    _direction = Vector2.left;
                    _arrow.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 270f));
                    break;
                case global::Direction.Right:
                    _direction = Vector2.right;
                    _arrow.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                    break;
                case global::Direction.Up:
                    _direction = Vector2.up;
                    _arrow.transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                    break;
                case global::Direction.Down:
                    _direction = Vector2.down;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Decrements _blockTimer once per second until it reaches 0, then ends; a restart resets
        /// the timer before starting again.
        /// </summary>
        private IEnumerator Countdown()
        {
            while (_blockTimer > 0)
            {
                _blockTimer--;
                yield return new WaitForSeconds(1f);
            }
        }

        void FixedUpdate()
        {
            if (ballStatus != BallStatus.Do)
            {
                return;
            }

            if (_rigidbody.velocity != Vector2.zero)
            {
                _lastVel = _rigidbody.velocity;
            }

            // Cap example: with MaxSpeed 10, OffSet 1.2 and an active BlockEffect (1.5), the cap
            // is 18; a faster ball keeps its direction and is scaled down to 18.
            var maxSpeed = MaxSpeed * OffSet * _spBlockEffect;

            if (_rigidbody.velocity.magnitude > maxSpeed)
            {
                _currentSpeed = _rigidbody.velocity.magnitude;
                _currentSpeed = maxSpeed;
                _rigidbody.velocity = _rigidbody.velocity.normalized * _currentSpeed;
            }
            else if (_rigidbody.velocity.magnitude < MinSpeed)
            {
                // Below MinSpeed the last moving direction is reused. If the ball never moved,
                // _lastVel is zero and normalizes to zero, so the velocity stays zero.
                _rigidbody.velocity = _lastVel.normalized * MinSpeed;
            }
        }

        /// <summary>
        /// When the ball is already enlarged, only the 5-second shrink timer restarts. Otherwise it
        /// tweens to 2× over 1 second and the timer starts when the tween completes.
        /// </summary>
        public void Bigger()
        {
            if (_isBigger)
            {
                _biggerEffector?.Dispose();
                _biggerEffector = Observable.Timer(TimeSpan.FromSeconds(5))
                        .Subscribe(_ => { UndoBigger(); })
                        .AddTo(gameObject);
                return;
            }

            _isBigger = true;
            transform.DOScale(new Vector3(2f, 2f, 1f), 1f).OnComplete(onCompleteBiggerHandler);
        }

        private void onCompleteBiggerHandler()
        {
            _biggerEffector?.Dispose();
            _biggerEffector = Observable.Timer(TimeSpan.FromSeconds(5))
                .Subscribe(_ => { UndoBigger(); })
                .AddTo(gameObject);
        }

        /// <summary>
        /// Clears the flag at once, so a Bigger call during the shrink tween starts a new grow
        /// tween.
        /// </summary>
        private void UndoBigger()
        {
            _isBigger = false;
            transform.DOScale(_scale, 1f).OnComplete(() => { _biggerEffector?.Dispose(); });
        }

        /// <summary>
        /// Calling again while active keeps 1.5 and restarts the 3-second timer from zero.
        /// </summary>
        public void BlockEffect()
        {
            _spBlockEffect = 1.5f;
            _blockEffector?.Dispose();
            _blockEffector = Observable.Timer(TimeSpan.FromSeconds(3))
                .Subscribe(_ => { _spBlockEffect = 1; })
                .AddTo(gameObject);
        }

        /// <summary>
        /// Once any growth timer has been created the field stays set, so every later Stop also
        /// runs UndoBigger, which tweens back to the start scale.
        /// </summary>
        public override void Stop()
        {
            _spBlockEffect = 1;
            if (_biggerEffector != null)
            {
                UndoBigger();
            }

            _rigidbody.velocity = Vector3.zero;
            ballStatus = BallStatus.WaitForStart;
        }

        void Update()
        {
            switch (ballStatus)
            {
                case BallStatus.Init:
                    _arrow.gameObject.SetActive(true);
                    ballStatus = BallStatus.WaitForStart;
                    _spriteRenderer.sprite = GetSprite("Images/Textures/ImgTex4Set", AvatarName);
                    break;
                case BallStatus.WaitForStart:
                    break;
                case BallStatus.Start:
                    // The impulse goes along _direction; OffSet is reset to OffSetBase so the
                    // speed growth from a previous run starts over.
                    _rigidbody.AddForce(_direction * Speed, ForceMode2D.Impulse);
                    OffSet = OffSetBase;
                    _arrow.gameObject.SetActive(false);
                    _blockTimer = BlockTimer;
                    // The coroutine handle is kept so block hits can stop and restart the
                    // countdown, and a relaunch stops the countdown of the launch before.
                    if (_coroutine != null)
                    {
                        StopCoroutine(_coroutine);
                    }
                    _coroutine = StartCoroutine("Countdown");
                    ballStatus = BallStatus.Do;
                    break;
                case BallStatus.Do:
                    if (!IsGuideOff)
                    {
                        // The guide is drawn when it is forced on or the block countdown has run
                        // out, and only while LaserCount is 0 or less; otherwise the guide line is
                        // ended.
                        if ((IsViewGuide || _blockTimer <= 0 )&& LaserCount <= 0)
                        {
                            DrawLaser();
                        }
                        else
                        {
                            SingletonMonoBehaviour<LineManager>.Instance.ChangeStatus(LineManager.GuideLineStatus.End);
                        }
                    }
                    break;
                case BallStatus.End:
                    break;
                case BallStatus.Extra:
                    break;
                case BallStatus.OutOfStatus:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override void ChangeStatus(BallBase.BallStatus status)
        {
            ballStatus = status;
        }

        void DrawLaser()
        {
            SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusIfExtraToInit();
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            Instantiate(RefrectPrefab, _rigidbody.position, Quaternion.identity);
            // A Kako hit multiplies OffSet by OffSetBase, capped at OffSetMax, then resets speed
            // to the new cap. Example: with OffSetBase 1.1 and OffSet 1.1, OffSet becomes 1.21.
            // The running combo is also stored as max combo if higher, then reset to 0.
            if (other.gameObject.CompareTag("Kako"))
            {
                OffSet = OffSetBase * OffSet;
                if (OffSet > OffSetMax)
                {
                    OffSet = OffSetMax;
                }

                _rigidbody.velocity = _rigidbody.velocity.normalized * (MaxSpeed * OffSet * _spBlockEffect);

                if (SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo >
                    SingletonMonoBehaviour<ResultManager>.Instance.CurrentMaxCombo)
                {
                    SingletonMonoBehaviour<ResultManager>.Instance.CurrentMaxCombo =
                        SingletonMonoBehaviour<ResultManager>
                            .Instance.CurrentCombo;
                }

                SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo = 0;
            }

            // A Block01/Block02 hit switches the guide to extra mode, restarts the countdown from
            // BlockTimer, and resets speed to the cap without raising OffSet.
            if (other.gameObject.CompareTag("Block01") || other.gameObject.CompareTag("Block02"))
            {
                SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusExtra();
                _blockTimer = BlockTimer;
                StopCoroutine(_coroutine);
                _coroutine = StartCoroutine("Countdown");
                _rigidbody.velocity = _rigidbody.velocity.normalized * (MaxSpeed * OffSet * _spBlockEffect);
            }

            if (other.gameObject.CompareTag("Block03"))
            {
                _garbageBlockCount++;
            }
            else
            {
                _garbageBlockCount = 0;
            }

            // On the sixth Block03 hit in a row, if the new direction is the same as or opposite
            // to the last one, the ball is pushed by one unit: down when it moves along the
            // horizontal axis, left otherwise.
            if (_garbageBlockCount > 5)
            {
                var v = _rigidbody.velocity;
                var dot = Vector2.Dot(v.normalized, _lastVel.normalized);
                if (dot >= 1f || dot <= -1f)
                {
                    var l = Vector2.Dot(_rigidbody.velocity.normalized, Vector2.left);
                    if (l >= 1f || l <= -1f)
                    {
                        _rigidbody.velocity += Vector2.down;
                    }
                    else
                    {
                        _rigidbody.velocity += Vector2.left;
                    }
                }
            }
        }

        void OnCollisionExit2D(Collision2D other)
        {
            // Exit raises OffSet again for Kako and for Block01/Block02. A Kako contact therefore
            // grows OffSet twice (on enter and on exit), and a block once. Every exit, whatever
            // was touched, asks LineManager to go from Do back to Init.
            if (other.gameObject.CompareTag("Kako") || other.gameObject.CompareTag("Block01") ||
                other.gameObject.CompareTag("Block02"))
            {
                OffSet = OffSetBase * OffSet;
                if (OffSet > OffSetMax)
                {
                    OffSet = OffSetMax;
                }

                _rigidbody.velocity = _rigidbody.velocity.normalized * (MaxSpeed * OffSet * _spBlockEffect);
            }

            SingletonMonoBehaviour<LineManager>.Instance.ChangeStatusIfDoToInit();
        }
    }
}
