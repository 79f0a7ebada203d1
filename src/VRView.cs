/*
 * Overlay for VR mode: a hint fades in, then fades out after 3 seconds or on a tap, and a close
 * trigger appears. Tapping the trigger shows a close group for one second. Tapping close within
 * that time deletes the view, disables VR, and runs _backDel or else shows the home view.
 */
using UnityEngine;
using com.sytelor;
using DG.Tweening;
using System;

public class VRView : MonoBehaviour {
	public static VRView _instance;

	[SerializeField]
	private GameObject _IKnow;

	[SerializeField]
	private TweenAlpha _ShowBg;

	[SerializeField]
	private GameObject _showVR;

	[SerializeField]
	private GameObject _closeVR;

	[SerializeField]
	private GameObject _triggleClose;

	[SerializeField]
	private GameObject _closeGroup;
	private bool isAreadyColose = false;
	public Action _backDel;
	private bool _isCloseed = false;

	void Awake(){
		_instance = this;
	}

	void OnDestroy(){
		_instance = null;
	}

	void Start ()
	{
		_ShowBg.PlayForward ();
		Invoke ("ColoseVRView", 3f);

		UIEventListener.Get (_IKnow).onClick += CloseVRView;
		UIEventListener.Get (_triggleClose).onClick += _TriggerClose;
		UIEventListener.Get (_closeVR).onClick += CloseVR;
	}


	void OnEnable(){
		isAreadyColose = false;
	}
	//关闭VR加载指示视图
	private void CloseVRView (GameObject go)
	{
		ColoseVRView ();
	}

	private void ColoseVRView ()
	{
		if (isAreadyColose)
			return;
		_ShowBg.PlayReverse ();
		// The string names the parameterless CloseVRView overload, which runs after the 0.2 s
		// reverse fade and sets the flag that stops later calls.
		Invoke ("CloseVRView", 0.2f);
	}

	private void CloseVRView ()
	{
		isAreadyColose = true;
		_showVR.SetActive (false);
		_triggleClose.SetActive (true);
	}

	private void _TriggerClose(GameObject g){
		_triggleClose.SetActive (false);
		_closeGroup.SetActive (true);
		Invoke ("_IncokeCancleClose", 1f);
	}
	private void _IncokeCancleClose()
	{
		// If close was tapped during the one-second window, the group is left as it is instead of
		// going back to the trigger.
		if (_isCloseed)
			return;
		_triggleClose.SetActive (true);
		_closeGroup.SetActive (false);
	}
	private void CloseVR(GameObject g){
		_isCloseed = true;
		ViewManager.DeleView (ViewName.VRView);
		VRUtility.Enable (false, false);
		if (_backDel == null)
			ViewManager.ShowView (ViewName.HomeView);
		else
			_backDel ();

	}
}
