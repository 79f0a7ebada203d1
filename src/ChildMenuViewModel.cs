/*
 * Drives the company-info submenu. Each of the six tab buttons switches the shown child view
 * through OnSelect, which ignores repeated selections and records the shown view in
 * ViewManager.CurrentChildView. The back button shows a loading popup, deletes every listed child
 * view except the current one, unloads unused assets and forces a garbage collection. Half a
 * second later it closes the popup, shows the home view, and deletes this menu together with the
 * current child view. The company profile is selected at start.
 */
using System;
using UnityEngine;
using com.sytelor;

public class ChildMenuViewModel : MonoBehaviour {

    [SerializeField]
    private GameObject _Back;

    [SerializeField]
    private SwitchBgVsTextColorBtn _Company;
    [SerializeField]
    private SwitchBgVsTextColorBtn _Certificate;
    [SerializeField]
    private SwitchBgVsTextColorBtn _ProjectCases;
    [SerializeField]
    private SwitchBgVsTextColorBtn _Dealers;
    [SerializeField]
    private SwitchBgVsTextColorBtn _Video;
    [SerializeField]
    private SwitchBgVsTextColorBtn _Contact;

    /// <summary>
    /// Starts as the company profile, so selecting that tab first does nothing.
    /// </summary>
    private ViewName _lastView;

    private void Start()
    {
        AddClickEven();
        _Company.Select();
        _lastView = ViewName.CompanyProfileView;

        ViewManager.CurrentChildView = ViewName.CompanyProfileView;
    }

    private void AddClickEven()
    {
        UIEventListener.Get(_Back).onClick += OnBack;
        _Company._clickEvent += OnCampany;
        _Certificate._clickEvent += OnCertificate;
        _ProjectCases._clickEvent += OnProjectCases;
        _Dealers._clickEvent += OnDealers;
        _Video._clickEvent += OnVideo;
        _Contact._clickEvent += OnContact;
    }

    private void OnBack(GameObject g)
    {
        PopupsManager.ShowLoading();

        // The current child view is skipped here so it stays on screen during the loading delay;
        // _InvokeBack deletes it last.
        if (ViewManager.CurrentChildView != ViewName.CertificateView) ViewManager.DeleView(ViewName.CertificateView);
        if (ViewManager.CurrentChildView != ViewName.CompanyProfileView) ViewManager.DeleView(ViewName.CompanyProfileView);
        if (ViewManager.CurrentChildView != ViewName.ProjectCasesView) ViewManager.DeleView(ViewName.ProjectCasesView);
        if (ViewManager.CurrentChildView != ViewName.QualificationsView) ViewManager.DeleView(ViewName.QualificationsView);
        if (ViewManager.CurrentChildView != ViewName.DealerView) ViewManager.DeleView(ViewName.DealerView);
        if (ViewManager.CurrentChildView != ViewName.VideoView) ViewManager.DeleView(ViewName.VideoView);
        if (ViewManager.CurrentChildView != ViewName.ContactUsView) ViewManager.DeleView(ViewName.ContactUsView);

        // Runs after the deletions so that assets no longer referenced by the removed views can be
        // unloaded.
        Resources.UnloadUnusedAssets();
        GC.Collect();

        // Invoke finds the method by its string name, so renaming _InvokeBack without updating
        // this string stops the delayed step from running.
        Invoke("_InvokeBack", 0.5f);
    }

    private void _InvokeBack()
    {
        PopupsManager.Close();

        ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
        ViewManager.DeleView(ViewName.ChildMenuView);
        ViewManager.DeleView(ViewManager.CurrentChildView);
    }

    private void OnCampany()
    {
        OnSelect(ViewName.CompanyProfileView);
    }

    private void OnCertificate()
    {
        OnSelect(ViewName.CertificateView);
    }

    private void OnProjectCases()
    {
        OnSelect(ViewName.ProjectCasesView);
    }

    private void OnDealers()
    {
        OnSelect(ViewName.DealerView);
    }

    private void OnVideo()
    {
        OnSelect(ViewName.VideoView);
    }

    private void OnContact()
    {
        OnSelect(ViewName.ContactUsView);
    }

    private void OnSelect(ViewName view = ViewName.None)
    {
        if (view == ViewName.None) return;
        // _lastView changes even if ShowView then returns null, whereas CurrentChildView changes
        // only once the view exists.
        if (_lastView == view) return;
        _lastView = view;
        Transform v = ViewManager.ShowView(view, Vector3.zero);
        if (v == null) return;
        // Each child view's root must carry a Control_ChildView to play its entry tween.
        v.GetComponent<Control_ChildView>().PlayTween();

        ViewManager.CurrentChildView = view;
    }

}
