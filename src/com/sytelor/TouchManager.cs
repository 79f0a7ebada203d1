namespace com.sytelor {
    /// <summary>
    /// 触摸手势：Lean Touch 的捏合比例（1 为没有捏合）换成本帧的增减量（0 为没有捏合，正为放大）
    /// </summary>
    public static class TouchManager {
        public static bool HasScale {
            get { return PinchScale != 0; }
        }

        public static float PinchScale {
            get { return Lean.Touch.LeanTouch.PinchScale - 1; }
        }
    }
}
