/*
 * Result of an operation: whether it succeeded, a message for the user and an optional payload.
 */
namespace DataConverter.Core.Model
{
    /// <summary>
    /// 处理结果
    /// </summary>
    public class ResponseInfo
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public object Data { get; set; }
    }
}
