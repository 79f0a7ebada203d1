/*
 * Places a small pool of big-picture items around a chosen index on a horizontal list, so the item
 * for that index sits at the centre of the panel with a neighbour on each side. InitList shifts
 * the panel and its clip offset so the view is centred at index * itemDistance and stops any
 * SpringPanel. It then puts pool slot index % count there and wraps the slots before and after it
 * with _GetIndex.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetBigPictureListItemPos : MonoBehaviour
{

    [SerializeField]
    private List<Transform> _bigPictureListItem;

    [SerializeField]
    private UIPanel _listPanel;

    public void InitList(int index, int count, float itemDistance)
    {
        if (_bigPictureListItem == null || _bigPictureListItem.Count < 1)
        {
            Debug.LogError("没有附上大图列表的Item");
            return;
        }

        // Example: 3 items, index 7, distance 100 puts slot 1 at x 700.
        int centerItemIndex = index % _bigPictureListItem.Count;
        float centerPos = index * itemDistance;


        // Moving the panel by -centerPos and its clip offset by +centerPos together moves the view
        // without moving the content.
        _listPanel.transform.localPosition = new Vector3(-centerPos, 0f, 0f);
        _listPanel.clipOffset = new Vector2(centerPos, 0f);
        SpringPanel springPanel = _listPanel.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            // A running spring would otherwise pull the panel away from the new position.
            springPanel.enabled = false;
        }

        _bigPictureListItem[centerItemIndex].localPosition = new Vector3(index * itemDistance, 0f, 0f);

        Debug.Log("centerItemIndex " + centerItemIndex + "  --  " + (index * itemDistance));

        // When the previous slot wraps to the end of the pool, it goes two steps after the centre
        // instead. With 3 items and index 6: slot 0 at 600, slot 1 at 700, slot 2 at 800.
        int beforeCenterItemIndex = _GetIndex(centerItemIndex - 1);
        if (beforeCenterItemIndex < centerItemIndex)
        {
            _bigPictureListItem[beforeCenterItemIndex].localPosition = new Vector3((index - 1) * itemDistance, 0f, 0f);
        }
        else
        {
            _bigPictureListItem[beforeCenterItemIndex].localPosition = new Vector3((index + 2) * itemDistance, 0f, 0f);
        }

        int afterCenterItemIndex = _GetIndex(centerItemIndex + 1);
        if (afterCenterItemIndex > centerItemIndex)
        {
            _bigPictureListItem[afterCenterItemIndex].localPosition = new Vector3((index + 1) * itemDistance, 0f, 0f);
        }
        else
        {
            // When the next slot wraps to 0, it goes two steps before the centre: 3 items, index 8
            // puts slot 2 at 800, slot 1 at 700 and slot 0 at 600.
            _bigPictureListItem[afterCenterItemIndex].localPosition = new Vector3((index - 2) * itemDistance, 0f, 0f);
        }
    }

    /// <summary>
    /// Wraps by one step only: -1 becomes the last slot and count becomes 0; other values pass
    /// through.
    /// </summary>
    int _GetIndex(int index)
    {
        if (_bigPictureListItem == null)
            return 0;

        int count = _bigPictureListItem.Count;

        if (count < 0)
            return 0;

        if (index < 0)
            return _bigPictureListItem.Count - 1;

        if (index > count - 1)
            return 0;

        return index;
    }

}
