/*
 * At load it sets the resolution, sends any logout to the login view, and opens the home view when
 * auto-login is possible, otherwise the login view.
 */
using UnityEngine;
using com.sytelor;

public class UIManager : MonoBehaviour
{
	[RuntimeInitializeOnLoadMethod]
	static void OnInitialized ()
	{
		ResolutionUtility.SetResolution (false);

		ModelManager.onLogoutEvent += delegate() {
			ViewManager.ShowView (ViewName.LoginView);
		};
		if (LoginInfo.CanAutoLogin ())
			ViewManager.ShowView (ViewName.HomeView);
		else
			ViewManager.ShowView (ViewName.LoginView);
	}
}
