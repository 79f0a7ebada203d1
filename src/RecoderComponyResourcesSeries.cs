/*
 * Holds one company resource category model on a game object through a plain read-write property.
 */
using UnityEngine;

public class RecoderComponyResourcesSeries : MonoBehaviour {
    private com.sytelor.CompanyResourceCategoryItemModel _companyResourceSeries;

	public com.sytelor.CompanyResourceCategoryItemModel CompanyResourceSeries
    {
        get { return _companyResourceSeries; }
        set { _companyResourceSeries = value; }
    }
}
