/*
 * Reads gestures each frame from Lean Touch, NGUI's hovered object and Unity's touch input;
 * nothing is stored.
 */
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 触摸手势：Lean Touch 的捏合比例（1 为没有捏合）换成本帧的增减量（0 为没有捏合，正为放大）；单指拖动
    /// </summary>
    public static class TouchManager {
        public static bool HasScale {
            // Exact comparison, so any pinch ratio other than 1 counts.
            get { return PinchScale != 0; }
        }

        public static float PinchScale {
            // A ratio of 1.05 gives 0.05, and 0.95 gives -0.05.
            get { return Lean.Touch.LeanTouch.PinchScale - 1; }
        }

        /// <summary>
        /// 手指按在界面（UI Root 下）上
        /// </summary>
        public static bool IsOverUI {
            get { return UICamera.hoveredObject != null && NGUITools.FindInParents<UIRoot>(UICamera.hoveredObject) != null; }
        }

        /// <summary>
        /// 一根手指在屏幕上移动
        /// </summary>
        public static bool IsSingleTouchMoved {
            get { return Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved; }
        }

        /// <summary>
        /// 那根手指这一帧的移动，以十个像素为单位
        /// </summary>
        public static Vector2 SoloDragDelta {
            // A move of (30, -10) pixels gives (3, -1); zero unless exactly one finger moved this
            // frame.
            get { return IsSingleTouchMoved ? Input.GetTouch(0).deltaPosition * 0.1f : Vector2.zero; }
        }
    }
}
