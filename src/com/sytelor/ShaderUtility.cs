/*
 * Reads and writes a paving area's material properties by shader property name; light intensity is
 * also kept in a static field and pushed to every area.
 */
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 区域瓷砖材质的参数：砖缝宽度（0～1）与颜色、平铺缩放，以及全局亮度（0～1）
    /// </summary>
    public static class ShaderUtility {
        private static float _globalLightIntensity = 0.5f;

        public static float GlobalLightIntensity {
            get { return _globalLightIntensity; }
            set {
                _globalLightIntensity = value;
                // Stored as given and sent only to the areas listed now; the getter returns the
                // stored value, not one read back from a material.
                PavingAreaUtility.Areas.ForEach(a => a.material.SetFloat("_LightIntensity", value));
            }
        }

        public static float GetGapWidth(Renderer renderer) {
            // Renderer.material gives this renderer its own material instance, so the setters
            // change only this area.
            return renderer.material.GetFloat("_GapWidth");
        }

        public static void SetGapWidth(Renderer renderer, float width) {
            renderer.material.SetFloat("_GapWidth", width);
        }

        public static Color32 GetGapColor(Renderer renderer) {
            return renderer.material.GetColor("_GapColor");
        }

        public static void SetGapColor(Renderer renderer, Color32 color) {
            renderer.material.SetColor("_GapColor", color);
        }

        public static float GetGlobalScale(Renderer renderer) {
            return renderer.material.GetFloat("_GlobalScale");
        }

        public static void SetGlobalScale(Renderer renderer, float scale) {
            renderer.material.SetFloat("_GlobalScale", scale);
        }
    }
}
