/*
 * Slides panels in and out by group, with a static list holding each group's centred panel.
 * PlayTween on a centred panel slides it back to its start. On any other panel, it first slides
 * that group's centred panel from centre to end, then brings itself from start to centre. When a
 * tween finishes, a panel at or past its end position is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchTween : MonoBehaviour {

  #region 成员

  [SerializeField]
  private TweenPosition _Tween;
  [SerializeField]
  private Vector3 _Startpos;
  [SerializeField]
  private Vector3 _CenterPos;
  [SerializeField]
  private Vector3 _EndPos;
  [SerializeField]
  private int _Group;
  [SerializeField]
  private TweenPosEnum _TweenEnum;
  [SerializeField]
  private bool _IsHorizontal=true;
  private Transform _Trans;
  /// <summary>
  /// Each group has at most one entry here, because a panel is added only after its group's earlier
  /// entry has been removed.
  /// </summary>
  private static List<SwitchTween> _SwitchTween = new List<SwitchTween>();

  #endregion

  #region 属性

  public int Group
  {
    get { return this._Group; }
  }

  public TweenPosEnum TweenEnum
  {
    get { return this._TweenEnum; }
    set { this._TweenEnum = value; }
  }

  #endregion

  #region 方法


  void Start()
  {
    _Trans = base.transform;
    EventDelegate.Add(_Tween.onFinished, ColoseTween);
  }

  void OnDestroy()
  {
    // A destroyed instance leaves the shared list; the other groups keep theirs.
    _SwitchTween.Remove(this);
  }

  public void PlayTween()
  {
    if (_TweenEnum == TweenPosEnum.Center)
    { //当前在中间
      _Tween.from = _CenterPos;
      _Tween.to = _Startpos;
      _Tween.ResetToBeginning();
      _Tween.Play(true);
      _SwitchTween.Remove(this);
      _TweenEnum = TweenPosEnum.Left;
      return;
    }
    else
    {  //当前不在中间
      // Start has not run yet on an object that starts inactive.
      _Trans = base.transform;
      this._Trans.gameObject.SetActive(true);
      int count = _SwitchTween.Count;
      if (count > 0)
      {
        for (int i = 0; i < count; i++)
        {
          if (_SwitchTween[i].Group == this._Group)
          {
            _SwitchTween[i].RestTween();
            _SwitchTween[i].TweenEnum = TweenPosEnum.Right;
            _SwitchTween.RemoveAt(i);
            break;
          }
        }
      }
      this._Trans.localPosition = this._Startpos;
      _Tween.from = _Startpos;
      _Tween.to = _CenterPos;
      _Tween.ResetToBeginning();
      _Tween.Play(true);
      _TweenEnum = TweenPosEnum.Center;
      _SwitchTween.Add(this);
    }
  }

  public void RestTween()
  {
    // Snapping to centre first makes the outgoing panel start from centre even if its own entry
    // tween had not finished.
    _Tween.transform.localPosition = _CenterPos;
    _Tween.from = this._CenterPos;
    _Tween.to = _EndPos;
    _Tween.ResetToBeginning();
    _Tween.Play(true);
  }

  /// <summary>
  /// Tween Finished
  /// </summary>
  void ColoseTween()
  {
    // Deactivation expects the end to lie at a larger coordinate on the axis than the start and
    // centre. For example, with start x -1000, centre 0 and end 1000, only the slide ending at
    // 1000 hides the panel.
    if (_IsHorizontal)
    {
      if (_Trans.localPosition.x >= _EndPos.x)
      {
        this._Trans.gameObject.SetActive(false);
      }
    }
    else
    {
      if (_Trans.localPosition.y >= _EndPos.y)
      {
        this._Trans.gameObject.SetActive(false);
      }
    }
  }
  #endregion
}
