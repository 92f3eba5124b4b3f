using DG.Tweening;
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Shared state of the main ball and the second balls, and the pool handling BlockManager uses
    /// while blocks come back.
    /// </summary>
    public abstract class BallBase : MonoBehaviour, IBallPoolReserver
    {
        public enum BallStatus
        {
            Init,
            WaitForStart,
            Start,
            Do,
            End,
            Extra,
            OutOfStatus
        }

        public BallStatus ballStatus;
        public Direction Direction;
        public float Speed;
        public float MaxSpeed;
        public float MinSpeed;
        public float OffSet;
        public float OffSetBase;
        public float OffSetMax;
        public int BlockTimer;
        public int LaserCount;
        public bool IsGuideOff;
        public bool IsViewGuide;
        public string AvatarName;

        private bool _isReserved;
        private bool _canReturn;
        private int _layer;

        public abstract void Stop();

        public abstract void ChangeStatus(BallStatus status);

        /// <summary>
        /// Fades the ball and moves it to the BallPool layer, so that it passes through the blocks
        /// being born.
        /// </summary>
        public void Reserve()
        {
            if (!_isReserved)
            {
                _layer = gameObject.layer;
            }

            _isReserved = true;
            _canReturn = false;
            gameObject.layer = MiviTraConst.Layers.BallPool;
            GetComponent<SpriteRenderer>().DOFade(0.3f, 0.1f);
        }

        public void CanReturn()
        {
            _canReturn = true;
        }

        /// <summary>
        /// Called on touching the enclosure: once CanReturn has allowed it, a reserved ball comes back,
        /// and any ball in play (such as one set up after a ring-out) ends BlockManager's wait.
        /// </summary>
        public void Return()
        {
            if (!_canReturn)
            {
                return;
            }

            _canReturn = false;
            if (_isReserved)
            {
                _isReserved = false;
                gameObject.layer = _layer;
                GetComponent<SpriteRenderer>().DOFade(1, 0.1f);
            }

            var blockManager = FindObjectOfType<BlockManager>();
            if (blockManager != null)
            {
                blockManager.CanEnableCollision();
            }
        }
    }
}
