/*
 * Drives one recycled cell of the panorama list: InfoSet fills it from a PanoramaItemModel, and a
 * click on it starts a download, a delete, or opens the panorama in the full-screen view. Static
 * fields are shared by every cell. _last and _lastID keep a single selection highlight across
 * recycling, and _deleteObjs with _isShowDelete let ShowDelete and CancelDelete toggle the delete
 * buttons of all cells at once. Download progress arrives through a callback into _progressValue,
 * and Update copies it to the slider.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class FullShotImage : MonoBehaviour
{
	[SerializeField]
	private UITexture _image;
	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UILabel _date;
	[SerializeField]
	private GameObject _delete;
	[SerializeField]
	private GameObject _noDownload;
	[SerializeField]
	private GameObject _downloadBtn;
	[SerializeField]
	private UISlider _progress;
	[SerializeField]
	private GameObject _border;
	
	private PanoramaItemModel _itemModel;
	public PanoramaItemModel _model{ get { return _itemModel; } }
	public static System.Action _deleteDel;
	/// <summary>
	/// _last is the cell whose border is showing, and _lastID is the id of the panorama it shows.
	/// The id outlives recycling, so InfoSet can move the highlight to whichever cell later shows
	/// that panorama.
	/// </summary>
	private static FullShotImage _last;
	private static string _lastID;
	private bool _isDownloading = false;
	private float _progressValue = 0;
	private static bool _isShowDelete = false;
	/// <summary>
	/// Each live cell adds its delete button here in Start and removes it in OnDestroy, so
	/// ShowDelete and CancelDelete reach every cell on screen.
	/// </summary>
	private static List<GameObject> _deleteObjs = new List<GameObject> ();

	void Start ()
	{
		UIEventListener.Get (_downloadBtn).onClick += _OnDownload;
		UIEventListener.Get (_delete).onClick += _OnDelete;
		_deleteObjs.Add (_delete);
	}

	void OnDestroy ()
	{
		_isShowDelete = false;
		_deleteObjs.Remove (_delete);
	}

	void Update ()
	{
		// The slider is only driven while a download started by _OnDownload is running.
		if (!_isDownloading) return;
		_progress.value = _progressValue;
		// The threshold is 0.98 rather than 1, so a last report of, for example, 0.99 already
		// hides both the progress bar and the not-downloaded overlay.
		if (_progressValue >= 0.98f)
		{
			_progress.gameObject.SetActive (false);
			_noDownload.SetActive (false);
			_isDownloading = false;
		}
	}

	public void InfoSet (PanoramaItemModel model)
	{
		_itemModel = model;
		_name.text = model.name;
		_date.text = model.GetCreationTime ();
		_image.mainTexture = Manager.DefaultImage;
		model.GetThumbnail ((Texture2D tex) =>
		{
			// A thumbnail that arrives after the cell was refilled with another panorama is dropped.
			if (null != tex && _itemModel == model)
			{
				_image.mainTexture = tex;
			}
		});

		if (model.IsDownloaded ())
		{
			_noDownload.SetActive (false);
		} else
		{
			_noDownload.SetActive (true);
			_downloadBtn.SetActive (true);
			_progress.gameObject.SetActive (false);
			_isDownloading = false;
			_progressValue = 0;
		}

		// A recycled cell now showing the selected panorama takes over the highlight from
		// whichever cell held it before; a cell showing another panorama drops it.
		if (_itemModel.id == _lastID)
		{
			if (null != _last && this != _last)
			{
				_last._RestSelect ();
			}
			_Select ();
			_last = this;
		} else
		{
			_RestSelect ();
		}
	}

	public void Select ()
	{
		// While the delete buttons are showing, a tap on any cell only hides them and opens
		// nothing.
		if (_isShowDelete)
		{
			CancelDelete ();
			return;
		}
		if (null != _last)
		{
			_last._RestSelect ();
		}
		// The open callback can run several times with its progress. The view only switches once
		// progress reaches 1, and the back action set here undoes that switch.
		_itemModel.Open ((float progress) =>
		{
			Manager._currentPanorama = _model;
			if (progress >= 1)
			{
				ViewManager.ShowView (ViewName.FullShotView);
				ViewManager.HideViewAlpha (ViewName.FullShotListView);
				FullShotViewModel._instance._backDel = () =>
				{
					ViewManager.ShowView (ViewName.FullShotListView);
					ViewManager.HideView (ViewName.FullShotView);
				};
			}
		});
		_Select ();
		Debug.Log ("打开全景，创建全景页面");
	}

	void _Select ()
	{
		_border.SetActive (true);
		_last = this;
		_lastID = _itemModel.id;
	}

	void _RestSelect ()
	{
		_border.SetActive (false);
	}

	void _OnDownload (GameObject g)
	{
		_progress.gameObject.SetActive (true);
		_isDownloading = true;
		_downloadBtn.SetActive (false);
		PanoramaItemModel model = _itemModel;
		_itemModel.Download ((float progress) =>
		{
			// A recycled cell now showing another panorama takes no more reports of this download.
			if (model == _itemModel) _progressValue = progress;
		});
	}

	/// <summary>
	/// On success the list controller's reload in _deleteDel rebuilds the list; this cell is not
	/// removed here.
	/// </summary>
	void _OnDelete (GameObject g)
	{
		ModelInfo.OnPanoramaDeleted (_itemModel.id, (KeyValuePair<bool, PanoramaDeleteResponseModel> keyValue) =>
		{
			if (keyValue.Key)
			{
				if (null != _deleteDel)
				{
					_deleteDel ();
				}
			} else
			{
				Debug.Log ("删除失败");
			}
		});

	}

	public static void ShowDelete ()
	{
		if (_isShowDelete) return;
		_isShowDelete = true;
		for (int i = 0, j = _deleteObjs.Count; i < j; i++)
		{
			_deleteObjs[i].SetActive (true);
		}
	}

	public static void CancelDelete ()
	{
		Debug.Log ("_isShowDelete : " + _isShowDelete);
		if (!_isShowDelete) return;
		Debug.Log ("count : " + _deleteObjs.Count);
		_isShowDelete = false;
		for (int i = 0, j = _deleteObjs.Count; i < j; i++)
		{
			_deleteObjs[i].SetActive (false);
		}
	}
}
