/*
 * Data classes for server replies; the login reply adds a token, account data and the tryout flag.
 */
namespace com.sytelor {
    /// <summary>
    /// 服务器应答的公共部分：errcode 为 0 表示成功，errmsg 为错误信息
    /// </summary>
    public class ResponseModel {
        public int errcode;
        public string errmsg = string.Empty;
    }

    /// <summary>
    /// 登录应答
    /// </summary>
    public class TokenResponseModel : ResponseModel {
        public string token = string.Empty;
        public string account = string.Empty;
        public int is_tryout;
        public string panorama_count = "0";
        public long expire_time;

        /// <summary>
        /// 客户体验账号（由销售为客户开通），而非员工账号
        /// </summary>
        public bool IsTryoutAccount() {
            // Only the exact value 1 marks a tryout account; 0 or any other number does not.
            return is_tryout == 1;
        }
    }
}
