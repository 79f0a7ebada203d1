namespace com.sytelor {
    /// <summary>
    /// 同步应答：本地缓存的全部数据
    /// </summary>
    public class SyncResponseModel : ResponseModel {
    }
}
