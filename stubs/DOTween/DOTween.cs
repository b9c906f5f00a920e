// Stand-in for DOTween, an asset-store tweening plug-in: tweens run on the engine's scaled time,
// with plain (linear) easing, from a hidden object that updates them every frame.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween : MonoBehaviour
    {
        private static DOTween runner;
        private readonly List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Turns a rotation to the given Euler angles.
        /// </summary>
        public static Tween To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            var start = getter().eulerAngles;
            return Add(null, duration, t => setter(Quaternion.Euler(
                start.x + (endValue.x - start.x) * t,
                start.y + (endValue.y - start.y) * t,
                start.z + (endValue.z - start.z) * t)));
        }

        internal static Tween Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                var gameObject = new GameObject("[DOTween]");
                DontDestroyOnLoad(gameObject);
                runner = gameObject.AddComponent<DOTween>();
            }
            var tween = new Tween(target, duration, apply);
            runner.tweens.Add(tween);
            return tween;
        }

        private void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.target is UnityEngine.Object && tween.target == null || tween.Step(Time.deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action<float> apply;
        private float elapsed;
        private TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
        }

        public Tween SetEase(Ease ease)
        {
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>
        /// Moves the tween on; true once it has ended and called its OnComplete.
        /// </summary>
        internal bool Step(float deltaTime)
        {
            elapsed += deltaTime;
            apply(duration <= 0 ? 1f : Math.Min(1f, elapsed / duration));
            if (elapsed < duration)
            {
                return false;
            }
            try
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
            }
            return true;
        }
    }

    public enum Ease
    {
        InOutCubic,
        OutSine,
        OutQuad,
        OutCubic,
        OutQuart,
        OutQuint,
        OutExpo,
        OutCirc
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            var start = target.alpha;
            return DOTween.Add(target, duration, t => target.alpha = start + (endValue - start) * t);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var start = target.localScale.x;
            return DOTween.Add(target, duration, t =>
            {
                var scale = start + (endValue - start) * t;
                target.localScale = new Vector3(scale, scale, scale);
            });
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            var start = target.anchoredPosition.x;
            return DOTween.Add(target, duration, t => target.anchoredPosition = new Vector2(start + (endValue - start) * t, target.anchoredPosition.y));
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct QuaternionOptions
    {
    }
}
