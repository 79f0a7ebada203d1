/*
 * Context-menu helper that puts a copy of the _720Tag prefab under each direct child's TopGroup,
 * unless TopGroup/720Tag already exists.
 */
using UnityEngine;

public class Add720Tag : MonoBehaviour {
	public Transform _720Tag;
	[ContextMenu("添加720标记")]
	void AddTag()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform go = transform.GetChild(i);
            Transform tip = go.Find("TopGroup/720Tag");
            if (tip == null && _720Tag != null)
            {
                tip = Instantiate(_720Tag) as Transform;
                tip.parent = go.Find("TopGroup");
                tip.localScale = Vector3.one;
                tip.localPosition = Vector3.zero;
                // Using this name lets the Find above skip this child on later runs.
                tip.name = "720Tag";
            }
            
        }
    }
}
