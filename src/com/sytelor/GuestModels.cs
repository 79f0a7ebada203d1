/*
 * Customer records and their trial accounts, as deserialized from the server; the helpers read
 * flags and Unix-second timestamps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor {
    public enum SwitchType {
        Off,
        On
    }

    /// <summary>
    /// 客户
    /// </summary>
    public class GuestItemModel {
        public string guest_id;
        public string guest_name = string.Empty;
        public string guest_mobile = string.Empty;
        public string guest_sex;
        public long guest_addtime;
        public TryoutItemModel tryoutItem;

        public bool IsMale() {
            // Only the exact string "1" counts as male; any other value, null included, gives
            // false.
            return guest_sex == "1";
        }

        public string GetCreationTime() {
            // guest_addtime is Unix seconds; it is shown as a local-time date with no clock part.
            return DateTimeOffset.FromUnixTimeSeconds(guest_addtime).ToLocalTime().ToString("yyyy-MM-dd");
        }

        public void CallPhone() {
            Application.OpenURL("tel:" + guest_mobile);
        }
    }

    /// <summary>
    /// 客户的体验账号
    /// </summary>
    public class TryoutItemModel {
        public string tryout_id;
        public string tryout_name = string.Empty;
        public string tryout_state;
        public long tryout_endtime;

        /// <summary>
        /// 已开通且未到期
        /// </summary>
        public bool IsEnabled() {
            // Both Unix-second values are zone-free, so comparing with UtcNow works whatever the
            // device time zone; an end time equal to now already counts as expired.
            return tryout_state == "1" && tryout_endtime > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    public class GuestResponseModel : ResponseModel {
        public List<GuestItemModel> list = new List<GuestItemModel>();
    }

    public class GuestAddResponseModel : ResponseModel {
        public GuestItemModel item;
    }

    public class GuestDeleteResponseModel : ResponseModel {
    }

    public class TryoutStatusSetResponseModel : ResponseModel {
        public TryoutItemModel tryoutItem;
    }
}
