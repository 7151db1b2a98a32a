using System.Web;

namespace EVMETOR.Common.Common
{
    /// <summary>
    /// The values are spread apart, 0, 10, 200 and 9999, and rise with severity.
    /// </summary>
    public enum StatusCodeEnum
    {
        Success = 0, //成功
        Info = 10,// 交互需要的提示
        Warn = 200, // 输入检查
        Fail = 9999, //逻辑错误
    }
}
