using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Extra ball launched by an Add block. It breaks blocks like the main ball but never rings out.
    /// </summary>
    public class SecondBall : BallBase
    {
        private Rigidbody2D _rigidbody;
        private Vector2 _velocity;

        public void Awake()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
        }

        /// <summary>
        /// Launches the ball with this velocity on its next Update.
        /// </summary>
        public void Launch(Vector2 velocity)
        {
            _velocity = velocity;
            ChangeStatus(BallStatus.Start);
        }

        void Update()
        {
            if (ballStatus == BallStatus.Start)
            {
                _rigidbody.velocity = _velocity;
                ballStatus = BallStatus.Do;
            }
        }

        public override void Stop()
        {
            _rigidbody.velocity = Vector2.zero;
            ballStatus = BallStatus.WaitForStart;
        }

        public override void ChangeStatus(BallStatus status)
        {
            ballStatus = status;
        }

        public void KillMe()
        {
            Destroy(gameObject);
        }
    }
}
