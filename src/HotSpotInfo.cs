using UnityEngine;

/// <summary>
/// 户型图上的热点：对应的房间编号
/// </summary>
public class HotSpotInfo : MonoBehaviour {
    public string RoomSceneCode;
}
