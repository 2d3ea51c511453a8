/*
 * Declares the asynchronous send operations a tracker offers, a screen view and an event. Each
 * completes with a TrackResponse reporting success and a message.
 */
namespace GoogleAnalyticsLib
{
    #region Namespaces

    using System.Threading.Tasks;

    #endregion Namespaces

    public interface IGoogleAnalysticsTracker
    {
        #region Methods

        /// <summary>
        /// 画面遷移トラックを送信します
        /// </summary>
        /// <param name="screenViewName">画面名</param>
        /// <returns>アウトプット</returns>
        Task<TrackResponse> TrackScreenView(string screenViewName);

        Task<TrackResponse> TrackEvent(string category, string action, string label = null, int? value = null);

        #endregion Methods
    }
}
