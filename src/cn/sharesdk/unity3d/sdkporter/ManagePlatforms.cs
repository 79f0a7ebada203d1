/*
 * Empty MonoBehaviour whose Start method does nothing.
 */
using cn.sharesdk.unity3d.sdkporter;

namespace cn.sharesdk.unity3d.sdkporter
{
    using UnityEngine;

    public class ManagePlatforms : MonoBehaviour
    {
        void Start()
        {
        }
    }
}
