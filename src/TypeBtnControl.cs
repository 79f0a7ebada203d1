/*
 * Expanding type-list button. Each click toggles the open state, plays the scale tween forward or
 * backward, and flips the arrow by 180 degrees.
 */
using UnityEngine;

public class TypeBtnControl : MonoBehaviour {

    [SerializeField]
    Transform _arrow;
    [SerializeField]
    TweenScale _tweenSize;
    /// <summary>
    /// 页面的控制 高度的变化
    /// </summary>
    [SerializeField]
    UISprite _listHeight;
    void OnClick() {
        OnSwitch();
    }

    bool _isOpen = false;
    public void OnSwitch() {
        _isOpen = !_isOpen;
        _tweenSize.Play(_isOpen);
        _arrow.Rotate(new Vector3(180, 0, 0));
    }


    public void SetBgHeight(int num) {
        if(num == 0) {
            _listHeight.height = 0;
            return;
        }
        // Three items per row: 7 items give 3 rows of the first child's UIGrid cell height, plus
        // 23.
        int maxLine = Mathf.CeilToInt(num / 3f);
        _listHeight.height = maxLine * ((int)_listHeight.transform.GetChild(0).GetComponent<UIGrid>().cellHeight) + 23;
    }
}
