// Stand-in for DOTween (DG.Tweening), with only the members that the scripts call. Nothing moves:
// an animation keeps which way it last played, and a fill reaches its end value at once.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        /// <summary>True after DOPlayForward, false after DOPlayBackwards, null before either.</summary>
        public bool? playedForward;

        public void DOPlayForward() => playedForward = true;
        public void DOPlayBackwards() => playedForward = false;
    }

    public static class ShortcutExtensions
    {
        public static void DOFillAmount(this Image target, float endValue, float duration) => target.fillAmount = endValue;
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions
    {
    }
}
