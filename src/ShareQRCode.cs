using UnityEngine;
using com.sytelor;

/// <summary>
/// Popup showing a QR code texture that grows out of the button that opened it.
/// </summary>
public class ShareQRCode : MonoBehaviour
{

	[SerializeField]
	private UITexture _image;
	[SerializeField]
	private GameObject _cancel;
	[SerializeField]
	private GameObject _sure;
	[SerializeField]
	private TweenAlpha _tweenA;
	[SerializeField]
	private TweenScale _tweenS;
	[SerializeField]
	private TweenPosition _tweenPos;

	private Transform _startPos;
	private bool _isOpen = false;
	private bool _isStart = true;
	private System.Action _confirm;
	private System.Action _cancelAction;

	/// <summary>
	/// The click handlers are attached on the first call and run the confirm and cancel of the
	/// latest call.
	/// </summary>
	public void OnOpen (Texture2D tex, System.Action confirm, System.Action cancel, Transform trans = null)
	{
		_confirm = confirm;
		_cancelAction = cancel;
		_startPos = trans;
		_Open ();
		if (null != tex)
		{
			_image.keepAspectRatio = UIWidget.AspectRatioSource.Free;
			_image.mainTexture = tex;
			// The current widget's larger side becomes the box the texture is fitted into, keeping
			// the texture's aspect ratio.
			int _maxSide = _image.width >= _image.height ? _image.width : _image.height;
			_image.MakePixelPerfect ();
			_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
			_image.width = _maxSide;
			// A tall texture would overflow once width is fixed, so it is refit by height instead.
			if (_image.height > _maxSide)
			{
				_image.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
				_image.height = _maxSide;
			}
		}
		if (_isStart)
		{
			UIEventListener.Get (_sure).onClick += _Close;
			UIEventListener.Get (_cancel).onClick += _Close;
			UIEventListener.Get (_sure).onClick += (GameObject g) =>
			{
				if (null != _confirm) _confirm ();
			};
			UIEventListener.Get (_cancel).onClick += (GameObject g) =>
			{
				if (null != _cancelAction) _cancelAction ();
			};
			_isStart = false;
		}

	}

	void _Destroy ()
	{
		if (_isOpen) return;
		Destroy (this.gameObject);
		_image.mainTexture = Manager.DefaultImage;
		Resources.UnloadUnusedAssets ();
	}

	void _Open ()
	{
		if (_isOpen) return;
		_isOpen = true;
		_tweenA.Play (true);
		_tweenS.Play (true);
		// Converts the trigger's world position into this object's parent space so the position
		// tween starts at the button; without trans the popup opens where it stands.
		if (null == _startPos) return;
		Vector3 _pos = transform.parent.InverseTransformPoint (_startPos.position);
		transform.localPosition = _pos;
		_tweenPos.from = _pos;
		_tweenPos.ResetToBeginning ();
		_tweenPos.Play (true);
	}

	void _Close (GameObject g)
	{
		if (!_isOpen) return;
		_isOpen = false;
		_tweenA.Play (false);
	}
}
