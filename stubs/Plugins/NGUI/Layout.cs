// Stand-in for NGUI (not NGUI itself): UIWidgetContainer, UIGrid and UITable, written from the scripts' calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out the children of the grid and table containers the scripts use. The grid puts each shown
/// child in a fixed cell in child order, wrapping after maxPerLine. The table sizes columns and
/// rows from each child's widget bounds plus padding. Each container repositions at Start, again in
/// its next Update (grid) or LateUpdate (table) after repositionNow is set, and then turns itself
/// off.
/// </summary>
public class UIWidgetContainer : MonoBehaviour { }

/// <summary>Lays its children out in fixed cells, in child order, keeping each child's z.</summary>
public class UIGrid : UIWidgetContainer
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    bool mReposition;

    /// <summary>Repositions on the grid's next Update.</summary>
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        int x = 0, y = 0;
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (hideInactive && !t.gameObject.activeInHierarchy) continue;
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
        }
    }
}

/// <summary>Lays its children out from their widgets' bounds: columns (0 = one row), each cell padded on
/// every side, each child's top-left at its cell's top-left, keeping z.</summary>
public class UITable : UIWidgetContainer
{
    public enum Direction { Down, Up }

    public int columns = 0;
    public Direction direction = Direction.Down;
    public Vector2 padding = Vector2.zero;
    public bool hideInactive = true;
    bool mReposition;

    /// <summary>Repositions in the table's next LateUpdate.</summary>
    public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

    void Start()
    {
        Reposition();
        enabled = false;
    }

    void LateUpdate()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    public virtual void Reposition()
    {
        mReposition = false;
        var children = new List<Transform>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            Transform t = transform.GetChild(i);
            if (!hideInactive || t.gameObject.activeInHierarchy) children.Add(t);
        }
        int count = children.Count, cols = columns > 0 ? columns : Mathf.Max(count, 1);
        var min = new Vector3[count];
        var max = new Vector3[count];
        var colWidth = new float[cols];
        var rowHeight = new float[(count + cols - 1) / cols];
        for (int i = 0; i < count; ++i)
        {
            NGUITools.CalculateBounds(children[i], children[i], out min[i], out max[i]);
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], max[i].x - min[i].x + padding.x * 2f);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], max[i].y - min[i].y + padding.y * 2f);
        }
        float x = 0f, y = 0f;
        for (int i = 0; i < count; ++i)
        {
            int col = i % cols;
            if (col == 0 && i > 0) { x = 0f; y += rowHeight[i / cols - 1]; }
            float top = y + padding.y;
            float posY = direction == Direction.Down ? -top - max[i].y : top - min[i].y;
            children[i].localPosition = new Vector3(x + padding.x - min[i].x, posY, children[i].localPosition.z);
            x += colWidth[col];
        }
    }
}
