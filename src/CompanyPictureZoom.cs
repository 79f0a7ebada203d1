/*
 * Animates a picture between a thumbnail and its full texture size. Spread copies the thumbnail's
 * texture and widget size onto _UITex, then plays scale, position and alpha tweens forward. The
 * scale grows from 1 to texture pixels over widget size, the position moves from the thumbnail
 * (mapped into _parent space) to the centre, and alpha goes from 0.7 to 1. Shrink plays the same
 * tweens in reverse and relies on the size Spread stored, so Spread must come first.
 */
using UnityEngine;

public class CompanyPictureZoom : MonoBehaviour {
    #region 组件配置
    [SerializeField]
    UITexture _UITex;
    [SerializeField]
    Transform _parent;
    #endregion

    #region 辅助字段
    int _originalWidth = 100;
    int _originalHeight = 100;
    Transform _trans;
    TweenPosition _tweenPos;
    TweenScale _tweenScale;
    TweenAlpha _tweenAlpha;
    bool _isStart = false;
    #endregion

    #region 基础方法
    /// <summary>
    /// Caches the tween components, and all three must be on this object. This runs on each enable
    /// while _isStart is false.
    /// </summary>
    void OnEnable() {
        if(_isStart)
            return;
        _trans = transform;
        _tweenPos = _trans.GetComponent<TweenPosition>();
        _tweenScale = _trans.GetComponent<TweenScale>();
        _tweenAlpha = _trans.GetComponent<TweenAlpha>();
    }
    #endregion

    #region 业务方法
    /// <summary>
    /// 图片放大
    /// </summary>
    /// <param name="uiTex"></param>
    /// <param name="borderWidth"></param>
    /// <param name="borderHeight"></param>
    public void Spread(UITexture uiTex, float borderWidth, float borderHeight) {

        Texture tex = _SetMainTex2D(uiTex);
        // A 200x100 thumbnail showing an 800x400 texture scales by 4 on each axis.
        float tempScaleX = tex.width / (float)_originalWidth;
        float tempScaleY = tex.height / (float)_originalHeight;
        Debug.Log(tempScaleX + "  --  " + tempScaleY);
        _PlayScale(tempScaleX, tempScaleY, true);
        Vector3 pos = _parent.InverseTransformPoint(uiTex.transform.position);
        _trans.localPosition = pos;
        _PlayPos(pos, Vector3.zero, true);
        _PlayAlpha(true);

    }

    /// <summary>
    /// 图片还原
    /// </summary>
    /// <param name="uiTex"></param>
    public void Shrink(UITexture uiTex) {
        Texture tex2D = uiTex.mainTexture;
        _UITex.mainTexture = tex2D;
        int inWidth = uiTex.width;
        int inHeight = uiTex.height;
        _UITex.width = inWidth;
        _UITex.height = inHeight;

        float inTexRatio = _originalWidth / (float)_originalHeight;
        float tempScale = 1;
        //以宽度为准
        if(inTexRatio > _UITex.aspectRatio) {
            tempScale = tex2D.height / (float)inHeight;
        } else  //以长度为准
          {
            tempScale = tex2D.width / (float)inWidth;
        }

        _PlayScale(tempScale, tempScale, false);
        Vector3 pos = _parent.InverseTransformPoint(uiTex.transform.position);
        _PlayPos(pos, Vector3.zero, false);
        _PlayAlpha(false);
    }
    #endregion

    #region 辅助方法
    private Texture _SetMainTex2D(UITexture uiTex) {
        Texture tex2D = uiTex.mainTexture;
        _UITex.mainTexture = tex2D;
        _originalWidth = uiTex.width;
        _originalHeight = uiTex.height;
        _UITex.width = _originalWidth;
        _UITex.height = _originalHeight;
        return tex2D;
    }
    private void _PlayScale(float scaleX, float scaleY, bool play) {
        // Resetting to 1 first means every tween starts from the unscaled widget.
        _trans.localScale = Vector3.one;
        _tweenScale.from = Vector3.one;
        _tweenScale.to = new Vector3(scaleX, scaleY, 1f);
        _tweenScale.Play(play);
    }

    private void _PlayPos(Vector3 tweenFrom, Vector3 tweenTo, bool play) {
        _tweenPos.from = tweenFrom;
        _tweenPos.to = tweenTo;
        _tweenPos.Play(play);
    }

    private void _PlayAlpha(bool play) {
        _tweenAlpha.from = 0.7f;
        _tweenAlpha.to = 1.0f;
        _tweenAlpha.Play(play);
    }
    #endregion
}
