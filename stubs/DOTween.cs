// Stand-in for DOTween (DG.Tweening): a small working replacement written from the game's calls; not the library.
// Tweens advance on the frame driver's scaled time (Engine.AfterUpdate, after Update).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>Linear is what the game asks for; OutQuad is DOTween's default.</summary>
    public enum Ease
    {
        /// <summary>
        /// Only these two eases exist in this stub; DOTween's Ease has many more.
        /// </summary>
        Linear,
        OutQuad,
    }

    public enum ScrambleMode
    {
        /// <summary>
        /// This stub has only None and Numerals; DOTween can also scramble with letters or custom
        /// characters.
        /// </summary>
        None,
        Numerals,
    }

    /// <summary>
    /// One tween. Start values are read when it first runs (or is completed), as DOTween does.
    /// </summary>
    public class Tweener
    {
        private readonly UnityEngine.Object _target;
        private readonly float _duration;
        private readonly Func<Action<float>> _startup;
        private Action<float> _apply;
        private float _elapsed;
        private Ease _ease = Ease.OutQuad;
        private bool _autoKill = true;
        private TweenCallback _onComplete;

        internal bool IsPlaying = true;
        internal bool IsComplete;
        internal bool IsKilled;

        /// <param name="startup">Reads the start value and returns the setter for an eased 0..1 progress.</param>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
            DOTween.Add(this);
        }

        /// <summary>True once the tween's target UnityEngine.Object has been destroyed.</summary>
        internal bool TargetDestroyed => !ReferenceEquals(_target, null) && _target == null;

        public Tweener SetEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public Tweener SetAutoKill(bool autoKillOnCompletion = true)
        {
            _autoKill = autoKillOnCompletion;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        public Tweener Pause()
        {
            IsPlaying = false;
            return this;
        }

        /// <summary>Plays a paused tween; a completed or killed one stays as it is.</summary>
        public Tweener Play()
        {
            if (!IsKilled && !IsComplete)
            {
                IsPlaying = true;
            }
            return this;
        }

        internal void Advance(float deltaTime)
        {
            Goto(_elapsed + deltaTime);
        }

        /// <summary>Jumps to the end value and fires OnComplete, unless already complete.</summary>
        internal void Complete()
        {
            if (!IsComplete)
            {
                Goto(_duration);
            }
        }

        private void Goto(float time)
        {
            if (_apply == null)
            {
                _apply = _startup();
            }
            _elapsed = Math.Min(time, _duration);
            var progress = _duration > 0f ? _elapsed / _duration : 1f;
            _apply(_ease == Ease.Linear ? progress : progress * (2f - progress));
            if (progress < 1f)
            {
                return;
            }
            IsComplete = true;
            IsPlaying = false;
            if (_autoKill)
            {
                IsKilled = true;
            }
            _onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        private static readonly List<Tweener> Tweens = new List<Tweener>();

        static DOTween()
        {
            Engine.AfterUpdate += Update;
        }

        internal static void Add(Tweener tween)
        {
            Tweens.Add(tween);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                double start = getter();
                return p => setter((int)Math.Round(start + (endValue - start) * p));
            });
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return new Tweener(null, duration, () =>
            {
                double start = getter();
                return p => setter((long)Math.Round(start + (endValue - start) * p));
            });
        }

        /// <summary>
        /// Kills every tween, newest first. With complete, each is first set to its end value and
        /// its OnComplete fires (a tween whose target was destroyed is dropped silently).
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            var tweens = Tweens.ToArray();
            var killed = 0;
            for (var i = tweens.Length - 1; i >= 0; i--)
            {
                var tween = tweens[i];
                if (tween.IsKilled)
                {
                    continue;
                }
                if (complete && !tween.TargetDestroyed)
                {
                    tween.Complete();
                }
                tween.IsKilled = true;
                killed++;
            }
            Tweens.RemoveAll(t => t.IsKilled);
            return killed;
        }

        private static void Update()
        {
            var deltaTime = Time.deltaTime;
            foreach (var tween in Tweens.ToArray())
            {
                if (tween.TargetDestroyed)
                {
                    tween.IsKilled = true;
                }
                else if (!tween.IsKilled && tween.IsPlaying)
                {
                    tween.Advance(deltaTime);
                }
            }
            Tweens.RemoveAll(t => t.IsKilled);
        }
    }

    /// <summary>The shortcut tweens the game calls on Unity components.</summary>
    public static class ShortcutExtensions
    {
        private static readonly System.Random Scrambler = new System.Random(0);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.localScale;
                return p => target.localScale = start + (endValue - start) * p;
            });
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.anchoredPosition.y;
                return p =>
                {
                    var position = target.anchoredPosition;
                    position.y = start + (endValue - start) * p;
                    target.anchoredPosition = position;
                };
            });
        }

        /// <summary>Fades an Image or a Text.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.color;
                return p => target.color = WithAlpha(start, start.a + (endValue - start.a) * p);
            });
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var start = target.color;
                return p => target.color = WithAlpha(start, start.a + (endValue - start.a) * p);
            });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var s = target.color;
                return p => target.color = new Color(
                    s.r + (endValue.r - s.r) * p,
                    s.g + (endValue.g - s.g) * p,
                    s.b + (endValue.b - s.b) * p,
                    s.a + (endValue.a - s.a) * p);
            });
        }

        /// <summary>
        /// Reveals endValue from the left. The part not yet revealed shows random digits
        /// (ScrambleMode.Numerals) or the rest of the starting text (None).
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None)
        {
            endValue = endValue ?? string.Empty;
            return new Tweener(target, duration, () =>
            {
                var start = target.text ?? string.Empty;
                return p =>
                {
                    // richTextEnabled is ignored here, so rich-text tags are revealed character by
                    // character; DOTween skips over them when it is true.
                    var revealed = (int)Math.Round(endValue.Length * p);
                    var text = new StringBuilder(endValue, 0, revealed, endValue.Length);
                    if (scrambleMode == ScrambleMode.Numerals)
                    {
                        for (var i = revealed; i < endValue.Length; i++)
                        {
                            text.Append((char)('0' + Scrambler.Next(10)));
                        }
                    }
                    else if (start.Length > revealed)
                    {
                        text.Append(start, revealed, start.Length - revealed);
                    }
                    target.text = text.ToString();
                };
            });
        }

        private static Color WithAlpha(Color color, float alpha)
        {
            color.a = alpha;
            return color;
        }
    }
}
