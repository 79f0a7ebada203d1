/*
 * Stores an item's position index on its object; a negative value is logged and stored as 0.
 */
using UnityEngine;

/// <summary>
/// 绑定在每个Item中，鉴别Item的位置
/// </summary>
public class RecoderItemID : MonoBehaviour
{
    [SerializeField]
    private int _indexID;

    public int IndexID
    {
        get { return _indexID; }
        set
        {
            int indexID = value;

            if (indexID < 0)
            {
                Debug.LogError("ID 出错了 " + name + "  " + value);
                indexID = 0;
            }
            _indexID = indexID;
        }
    }
}
