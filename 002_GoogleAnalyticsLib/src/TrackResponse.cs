/*
 * Immutable result of one tracking send: whether it succeeded, plus a message that is an HTTP
 * reason phrase or an exception message.
 */
namespace GoogleAnalyticsLib
{
    public class TrackResponse
    {
        /// <summary>
        /// 送信に成功したかどうか
        /// </summary>
        public bool IsSuccess { get; }

        /// <summary>
        /// レスポンスのメッセージ
        /// </summary>
        public string Message { get; }

        public TrackResponse(bool isSuccess, string message)
        {
            this.IsSuccess = isSuccess;
            this.Message = message;
        }
    }
}
