using System;
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// A block in the field. Each ball contact counts a combo and costs a life; at 0 it plays its
    /// kind, sends an attack to the opponent and is destroyed.
    /// </summary>
    public class Block : MonoBehaviour
    {
        public BlockType Type;
        public int Life;

        private Action<int, Vector3> _attack;
        private Action _combo;
        private Collider2D _collider;
        private Animator _animator;
        private string _birthState;
        private bool _isBroken;

        /// <summary>
        /// The collider stays off until the birth animation has played, so balls pass a block that
        /// is still appearing.
        /// </summary>
        public void Awake()
        {
            _collider = GetComponent<Collider2D>();
            _animator = GetComponent<Animator>();
            if (_collider != null)
            {
                _collider.enabled = false;
            }
        }

        public void Setup(BlockType type, int life, Action<int, Vector3> attack, Action combo)
        {
            Type = type;
            Life = life;
            _attack = attack;
            _combo = combo;
            _birthState = BirthState(type);
            if (_animator != null)
            {
                _animator.Play(_birthState);
            }
        }

        private static string BirthState(BlockType type)
        {
            switch (type)
            {
                case BlockType.Normal:
                    return MiviTraConst.Animator.BlockNormalAnim.States.Base_Layer.BlockNormalBirth;
                case BlockType.Big:
                    return MiviTraConst.Animator.BlockBigAnim.States.Base_Layer.BlockBigBirth;
                case BlockType.SpeedUp:
                    return MiviTraConst.Animator.BlockSpUpAnim.States.Base_Layer.BlockSpUpBirth;
                case BlockType.Add:
                    return MiviTraConst.Animator.BlockAddAnim.States.Base_Layer.BlockAddBirth;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        void Update()
        {
            if (_collider == null || _collider.enabled)
            {
                return;
            }

            // Birth is over once its state has run to the end or has moved on to the stay state.
            var born = true;
            if (_animator != null)
            {
                var stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
                born = stateInfo.normalizedTime >= 1 || !stateInfo.IsName(_birthState);
            }

            if (born)
            {
                _collider.enabled = true;
            }
        }

        void OnCollisionEnter2D(Collision2D other)
        {
            if (_isBroken)
            {
                return;
            }

            if (!other.gameObject.CompareTag(MiviTraConst.Tags.Player) &&
                !other.gameObject.CompareTag(MiviTraConst.Tags.SecondBall))
            {
                return;
            }

            _combo();
            Life--;
            if (Life > 0)
            {
                return;
            }

            // The kind plays while the ball is still in play: an attack that beats the opponent ends
            // the round. The combo already counts this hit, so the attack carries it.
            _isBroken = true;
            PlayKind(other.gameObject);
            _attack(SingletonMonoBehaviour<ResultManager>.Instance.CurrentCombo, transform.position);
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("SE011");
            Destroy(gameObject);
        }

        /// <summary>
        /// Big and SpeedUp act on the main ball, whichever ball broke the block.
        /// </summary>
        private void PlayKind(GameObject ball)
        {
            switch (Type)
            {
                case BlockType.Normal:
                    break;
                case BlockType.Big:
                    MainBall().Bigger();
                    break;
                case BlockType.SpeedUp:
                    MainBall().BlockEffect();
                    break;
                case BlockType.Add:
                    LaunchSecondBall(ball);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static Ball2D MainBall()
        {
            return GameObject.FindWithTag(MiviTraConst.Tags.Player).GetComponent<Ball2D>();
        }

        /// <summary>
        /// The second ball leaves at right angles to the ball that broke the block, at its speed.
        /// </summary>
        private void LaunchSecondBall(GameObject ball)
        {
            var body = ball.GetComponent<Rigidbody2D>();
            var velocity = body != null ? body.velocity : Vector2.zero;
            var prefab = (GameObject)Resources.Load("Prefabs/Ball/SecondBall");
            var secondBall = Instantiate(prefab, transform.position, Quaternion.identity).GetComponent<SecondBall>();
            secondBall.Launch(new Vector2(-velocity.y, velocity.x));
        }
    }
}
