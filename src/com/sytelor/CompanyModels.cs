/*
 * Data shapes for the company screens, filled by JSON deserialization in HttpUtility; field names
 * are the JSON keys. Picture getters hand their path to HttpUtility.GetTexture, so an empty path
 * calls back with null and a downloaded file is reused from the local cache, while video and
 * panorama links and phone numbers are opened through Application.OpenURL.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 公司简介与联系方式
    /// </summary>
    public class CompanyInfoResponseModel : ResponseModel {
        /// <summary>
        /// Initialized to empty so a missing key leaves text empty rather than null; the three
        /// picture paths have no default and stay null, which makes their getters call back with
        /// null.
        /// </summary>
        public string intro = string.Empty;
        public string address = string.Empty;
        public string mobile = string.Empty;
        public string qrcode_title = string.Empty;
        public string image;
        public string logo;
        public string qrcode;

        public void GetImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(image, callback);
        }

        public void GetLogo(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(logo, callback);
        }

        public void GetQRCode(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(qrcode, callback);
        }
    }

    /// <summary>
    /// 公司资源分类：依次为荣誉证书、工程案例、施工资质、视频；资源列表按同样顺序分组
    /// </summary>
    public class CompanyResourceCategoryItemModel {
        public string id;
        public string name;
        /// <summary>
        /// Lists start empty so an absent key yields an empty collection, not null; the same holds
        /// for each list below.
        /// </summary>
        public List<CompanyResourceCategoryItemModel> subcategories = new List<CompanyResourceCategoryItemModel>();
        public List<CompanyResourceItemModel> resource_list = new List<CompanyResourceItemModel>();
    }

    /// <summary>
    /// Same shape as CompanyResourceResponseModel: a list of categories, each able to carry
    /// sub-categories and resources.
    /// </summary>
    public class CompanyResourceCategoryResponseModel : ResponseModel {
        public List<CompanyResourceCategoryItemModel> list = new List<CompanyResourceCategoryItemModel>();
    }

    public class CompanyResourceResponseModel : ResponseModel {
        public List<CompanyResourceCategoryItemModel> list = new List<CompanyResourceCategoryItemModel>();
    }

    /// <summary>
    /// 公司资源：图片或视频
    /// </summary>
    public class CompanyResourceItemModel {
        public string id;
        public string name;
        public string category_id;
        public string thumb;
        public string image;
        public string video_url;

        public void GetThumbnail(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(thumb, callback);
        }

        public void GetImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(image, callback);
        }

        public void PlayVideo() {
            // GetUrl keeps a path starting with http as is and prefixes others with the server
            // address.
            Application.OpenURL(HttpUtility.GetUrl(video_url));
        }
    }

    /// <summary>
    /// 经销商网络，按地区分组
    /// </summary>
    public class CompanyAgencyResponseModel : ResponseModel {
        public List<CompanyAgencyDictItemModel> list = new List<CompanyAgencyDictItemModel>();
    }

    public class CompanyAgencyDictItemModel {
        public string area;
        /// <summary>
        /// Agencies of one area; nothing here keeps area names unique across entries.
        /// </summary>
        public List<CompanyAgencyItemModel> area_list = new List<CompanyAgencyItemModel>();
    }

    public class CompanyAgencyItemModel {
        public string name;
        public string address;
        public string mobile;
    }

    /// <summary>
    /// 公司的网页全景
    /// </summary>
    public class CompanyPanoramaResponseModel : ResponseModel {
        public List<CompanyPanoramaItemModel> list = new List<CompanyPanoramaItemModel>();
    }

    public class CompanyPanoramaItemModel {
        public string id;
        public string name;
        public string image;
        public string url;

        public void GetImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(image, callback);
        }

        public void OpenURL() {
            Application.OpenURL(HttpUtility.GetUrl(url));
        }
    }

    /// <summary>
    /// 官方客服：购买全景仓位时拨打
    /// </summary>
    public class OfficialInfoResponseModel : ResponseModel {
        public string mobile;

        public void CallPhone() {
            // Opens a tel: URI built from mobile exactly as stored, with no cleanup of the number.
            Application.OpenURL("tel:" + mobile);
        }
    }
}
