/*
 * Styles a grouped button as selected (BlueText, no gradient, arrow tween played forward) or reset
 * (white or YellowText, gradient on, tween reversed). The static SelectedBtn list, shared by all
 * buttons, holds at most one button per _Group: SelectSceneBtn resets and removes the earlier one
 * before styling and adding itself. With _IsRestSelf set, clicking the button that is already
 * selected only resets it, so it toggles off.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneTypeBtn : MonoBehaviour
{
    [SerializeField]
    private UISprite _Icon;
    [SerializeField]
    private UISprite _Arrow;
    [SerializeField]
    private UISprite _Background;
    [SerializeField]
    private UILabel _Name;
    [SerializeField]
    private int _Group;
    [SerializeField]
    private bool _IsRestSelf;

    private TweenRotation _ArrowRotate;

    public int Group
    {
        get { return _Group; }
    }

    public TweenRotation ArrowRotate
    {
        get
        {
            // Looks up the TweenRotation once and caches it; it stays null when there is no arrow
            // or the arrow has no tween.
            if (_ArrowRotate == null && _Arrow != null)
            {
                _ArrowRotate = _Arrow.transform.GetComponent<TweenRotation>();
            }
            return _ArrowRotate;
        }
    }

    public static List<SceneTypeBtn> SelectedBtn = new List<SceneTypeBtn>();

    private void OnDestroy()
    {
        // Clears the whole shared list, not only this button's entry.
        SelectedBtn.Clear();
    }

    public void SelectSceneBtn()
    {
        var listCount = SelectedBtn.Count;
        
        if (listCount > 0)
        {
            for (int i = 0; i < listCount; i++)
            {
                if (SelectedBtn[i].Group == _Group)
                {
                    SelectedBtn[i].RestSelect();
                    if(SelectedBtn[i] == this && _IsRestSelf)
                    {
                        SelectedBtn.RemoveAt(i);
                        // Returns before restyling, which leaves the group with no selected
                        // button.
                        return;
                    }
                    SelectedBtn.RemoveAt(i);
                    break;
                }
            }
        }
        if (_Icon != null)
        {
            _Icon.color = Manager.BlueText;
            _Icon.applyGradient = false;
        }
        if (_Name != null)
        {
            _Name.color = Manager.BlueText;
            _Name.applyGradient = false;
        }
        if (_Arrow != null)
        {
            _Arrow.color = Manager.BlueText;
            _Arrow.applyGradient = false;

            if (ArrowRotate != null)
            {
                // Plays the arrow tween forward; RestSelect plays it in reverse.
                ArrowRotate.Play(true);
            }
        }
        SelectedBtn.Add(this);
    }

    public void RestSelect()
    {
        if (_Icon != null)
        {
            _Icon.color = Color.white;
            _Icon.applyGradient = true;
        }
        if (_Name != null)
        {
            _Name.applyGradient = true;
            _Name.color = Manager.YellowText;
        }
        if (_Arrow != null)
        {
            _Arrow.color = Color.white;
            _Arrow.applyGradient = true;

            if (ArrowRotate != null)
            {
                ArrowRotate.Play(false);
            }
        }
    }
}
