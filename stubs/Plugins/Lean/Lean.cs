// Stand-in for the Lean Localization and Lean Touch plug-ins and for DOTween's namespace (not the
// plug-ins themselves): the statics that the scripts read, left at "default language" and "no pinch".
namespace Lean
{
    public class LeanLocalization : UnityEngine.MonoBehaviour
    {
        /// <summary>The current language as a SystemLanguage name; empty means the default (Chinese).</summary>
        public static string CurrentLanguage { get; set; } = "";
    }
}

namespace Lean.Touch
{
    public class LeanTouch : UnityEngine.MonoBehaviour
    {
        /// <summary>The pinch of this frame as a factor: 1 is no pinch.</summary>
        public static float PinchScale { get; set; } = 1f;
    }
}

namespace DG.Tweening
{
    // Imported by a script that calls no DOTween API; the namespace needs one type to exist.
    internal static class Namespace { }
}
