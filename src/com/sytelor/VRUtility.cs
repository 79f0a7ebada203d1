/*
 * Turns Unity's VR rendering on or off and can face the main camera along world forward.
 */
using UnityEngine;
using UnityEngine.VR;

namespace com.sytelor {
    /// <summary>
    /// VR（双目）模式
    /// </summary>
    public static class VRUtility {
        /// <summary>
        /// 开关 VR；resetView 时把视角转回正前方
        /// </summary>
        public static void Enable(bool enable, bool resetView) {
            VRSettings.enabled = enable;
            // Without a camera tagged MainCamera, only the VR switch happens.
            if(resetView && Camera.main != null)
                Camera.main.transform.rotation = Quaternion.identity;
        }
    }
}
