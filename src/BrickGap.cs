/*
 * List item for a seam model, showing its name and a picture that loads after a placeholder. There
 * are two visual styles. InfoSet, Select and RollEffct mark the selection with border alpha.
 * InfoSet1, Select1 and RollEffct1 mark it with border and name colours. Both styles share the
 * static _last and _lastId, so the selection follows an id across all instances. A recycled item
 * that is refilled calls its roll-effect method to take over or drop the highlight.
 */
using UnityEngine;
using com.sytelor;

public class BrickGap : MonoBehaviour
{

    [SerializeField]
    UITexture _iamge;
	public UITexture GetImage
	{
		get
		{
			return _iamge;
		}
	}
    public Texture tex2D
    {
        get
        {
            // Callers get the default image while no texture is set.
            return _iamge.mainTexture == null ? Manager.DefaultImage : _iamge.mainTexture;
        }
    }

    [SerializeField]
    UILabel _name;
    [SerializeField]
    UISprite _border;
    [SerializeField]
    int _maxSize;

    public SeamItemModel model
    {
        get
        {
            return _mModel;
        }
    }

    SeamItemModel _mModel;
    string _id;
    static string _lastId;

    static BrickGap _last;

    public void InfoSet(SeamItemModel model)
    {
        _InfoSet(model);
        _iamge.mainTexture = Manager.DefaultImage;
        RollEffct();

        model.GetSeamImage(tex =>
        {
            // A picture that arrives after the item was refilled with another model is dropped.
            if (_mModel == model) _ImageSet(tex);
        });
    }

    public void InfoSet1(SeamItemModel model)
    {
        _InfoSet(model);
        _iamge.mainTexture = Manager.DefaultImage;
        RollEffct1();

        model.GetProductThumbnail(tex => {
            if (_mModel == model) _ImageSet(tex);
        });
    }

    void _InfoSet(SeamItemModel model)
    {
        _mModel = model;
        _name.text = model.name;
        _id = model.id;
    }

    void _ImageSet(Texture2D tex)
    {
        if (tex == null)
        {
            Debug.Log("图片是空的");
        }
        if (null != tex)
        {
            _iamge.mainTexture = tex;
            _iamge.MakePixelPerfect();
            _iamge.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            // Fits the picture into a _maxSize square, width first. Example with _maxSize 150: a
            // 200x100 texture becomes 150x75. A 100x300 texture would reach 150x450, so it is
            // switched to height-based and ends at 50x150.
            _iamge.width = _maxSize;
            if (_iamge.height > _maxSize)
            {
                _iamge.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _iamge.height = _maxSize;
            }
        }
    }

    public void Select()
    {
        // Selecting the id that is already selected does nothing. This includes two items that
        // were never filled, whose ids are both null.
        if (_lastId == _id)
        {
            return;
        }
        if (null != _last)
        {
            _last._Rest();
        }
        _border.alpha = 1f;
        _last = this;
        _lastId = _id;
    }

    void _Rest()
    {
        _border.alpha = 0;
    }

    /// <summary>
    /// Restores the border highlight when this instance is the last selected, since the model may
    /// have changed; a recycled item that now shows the last selected id takes the highlight over.
    /// </summary>
    public void RollEffct()
    {
        if (null != _last)
        {
            if (this == _last)
            {
                if (_id == _lastId)
                {
                    _border.alpha = 1f;
                }
                else
                {
                    _border.alpha = 0;
                }
            }
        }
        if (this != _last && _id == _lastId)
        {
            if (null != _last) _last._Rest();
            _border.alpha = 1f;
            _last = this;
        }
    }

    public void Select1()
    {
        if (_lastId == _id)
        {
            return;
        }
        if (null != _last)
        {
            _last._Rest1();
        }
        // Selected style: border and name both take the same highlight colour. _Rest1 puts back
        // the normal colours.
        _border.color = Manager.ZG_41BEA0;
        _name.color = Manager.ZG_41BEA0;
        _last = this;
        _lastId = _id;
    }

    void _Rest1()
    {
        _border.color = Manager.Color153;
        _name.color = Manager.Color51;
    }

    /// <summary>
    /// Same logic as RollEffct, but with colours in place of border alpha. Both variants share
    /// _last and _lastId, so they should not be mixed on one list.
    /// </summary>
    public void RollEffct1()
    {
        if (null != _last)
        {
            if (this == _last)
            {
                if (_id == _lastId)
                {
                    _border.color = Manager.ZG_41BEA0;
                    _name.color = Manager.ZG_41BEA0;
                }
                else
                {
                    _Rest1();
                }
            }
        }
        if (this != _last && _id == _lastId)
        {
            if (null != _last) _last._Rest1();
            _border.color = Manager.ZG_41BEA0;
            _name.color = Manager.ZG_41BEA0;
            _last = this;
        }
    }
}
