using System;
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Flies the damage effect along a curve to the opponent (the object tagged KakoisanMask), calls
    /// Callback on arrival and then removes the effect.
    /// </summary>
    public class HommingBezier : MonoBehaviour
    {
        public Action Callback;
        public float FlightTime = 0.5f;

        private Vector3 _start;
        private Vector3 _control;
        private Vector3 _end;
        private float _time;
        private bool _isArrived;

        void Start()
        {
            _start = transform.position;
            var target = GameObject.FindGameObjectWithTag(MiviTraConst.Tags.KakoisanMask);
            _end = target != null ? target.transform.position : _start;
            // The control point at the start's x and the target's y bends the path up first, then
            // across.
            _control = new Vector3(_start.x, _end.y, _start.z);
        }

        void Update()
        {
            if (_isArrived)
            {
                return;
            }

            _time += Time.deltaTime;
            var t = Mathf.Clamp01(_time / FlightTime);
            var u = 1 - t;
            transform.position = _start * (u * u) + _control * (2 * u * t) + _end * (t * t);
            if (t < 1)
            {
                return;
            }

            _isArrived = true;
            if (Callback != null)
            {
                Callback();
            }

            Destroy(transform.root.gameObject);
        }
    }
}
