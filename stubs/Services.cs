// Stand-ins for the tweening library (DG.Tweening), the analytics service (GameAnalyticsSDK) and the
// ad service (AdManager). The services print what they are asked and reach no network.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        InQuad
    }

    public enum LoopType
    {
        Yoyo
    }

    /// <summary>
    /// Moves a value each frame from where it was to the end value over the duration, eased; -1
    /// loops is endless and Yoyo goes back and forth.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal Action<float> setter;
        internal float from, to, duration, elapsed;
        int loops = 1;
        LoopType loopType;
        Ease ease;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        // Returns false once the last loop is done.
        internal bool Update(float deltaTime)
        {
            elapsed += deltaTime;
            int loop = (int)(elapsed / duration);
            bool done = loops >= 0 && loop >= loops;
            float p = done ? 1 : elapsed / duration - loop;
            if (loopType == LoopType.Yoyo && (done ? loops - 1 : loop) % 2 == 1)
                p = 1 - p;
            setter(from + (to - from) * (ease == Ease.InQuad ? p * p : ease == Ease.OutQuad ? p * (2 - p) : p));
            return !done;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(null, getter, setter, endValue, duration);
        }

        internal static Tween Add(object target, Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            var tween = new Tween { target = target, setter = setter, from = getter(), to = endValue, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
                if (!tween.Update(deltaTime))
                    tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            // Starts from localScale.x and sets all three axes alike, whereas DOTween's DOScale
            // tweens from the whole current scale, so a non-uniform starting scale behaves
            // differently here.
            return DOTween.Add(target, () => target.localScale.x, x => target.localScale = new Vector3(x, x, x), endValue, duration);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.localPosition.x, x => target.localPosition = new Vector3(x, target.localPosition.y, target.localPosition.z), endValue, duration);
        }

        public static void DOKill(this Transform target)
        {
            DOTween.tweens.RemoveAll(t => ReferenceEquals(t.target, target));
        }
    }
}

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName, float eventValue)
        {
            // Only logs the event; the GameAnalytics SDK queues it to be sent to its service.
            Debug.Log("design event " + eventName + ": " + eventValue);
        }
    }
}

public class AdManager
{
    public static AdManager instance = new AdManager();

    public void ShowInterstitialAd()
    {
        Debug.Log("interstitial ad shown");
    }
}
