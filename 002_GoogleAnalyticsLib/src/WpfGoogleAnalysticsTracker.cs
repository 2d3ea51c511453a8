/*
 * Sends tracking hits as HTTP GET requests to URLs built by GoogleAnalysticsUrl. Requests go
 * through either the given proxy or the system default proxy. Each send creates and disposes its
 * own HttpClient, and every outcome, including thrown exceptions, is returned as a TrackResponse
 * instead of propagating. The environment is always the live Windows screen and culture.
 */
namespace GoogleAnalyticsLib
{
    #region Namespaces

    using System;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;

    using GoogleAnalyticsLib.Informations;

    #endregion Namespaces

    public class WpfGoogleAnalysticsTracker : IGoogleAnalysticsTracker
    {
        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="trackingID">トラッキングID</param>
        /// <param name="appliInfo">アプリケーション情報</param>
        /// <param name="proxyInfo">プロキシ情報（※プロキシを介さない場合はnull</param>
        public WpfGoogleAnalysticsTracker(string trackingID, IApplicationInformation appliInfo,
            ProxyInformation proxyInfo = null)
        {
            this.ProxyInformation = proxyInfo;
            // Calling ClientIDManager.Get here reads the saved client ID from settings, or creates
            // and saves one on first use, so the same ID is reused across runs.
            this.UrlCreater = new GoogleAnalysticsUrl(trackingID, ClientID.ClientIDManager.Get(),
                appliInfo, new WindowsEnviroment());
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="trackingID">トラッキングID</param>
        /// <param name="clientID">クライアントID</param>
        /// <param name="appliInfo">アプリケーション情報</param>
        /// <param name="proxyInfo">プロキシ情報（※プロキシを介さない場合はnull</param>
        public WpfGoogleAnalysticsTracker(string trackingID, string clientID, IApplicationInformation appliInfo,
            ProxyInformation proxyInfo = null)
        {
            this.ProxyInformation = proxyInfo;
            // The caller's client ID is used as given, and nothing is read from or written to
            // settings.
            this.UrlCreater = new GoogleAnalysticsUrl(trackingID, clientID, appliInfo, new WindowsEnviroment());
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// URL生成クラス
        /// </summary>
        private GoogleAnalysticsUrl UrlCreater { get; }

        /// <summary>
        /// プロキシ情報
        /// </summary>
        private ProxyInformation ProxyInformation { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// イベントのトラックを送信します
        /// </summary>
        /// <param name="category">イベントの分類（カテゴリ）</param>
        /// <param name="action">イベントのアクション（操作対象）</param>
        /// <param name="label">イベントのラベル。アクションにさらに追加情報を付けて集計を細分化します。</param>
        /// <param name="value">イベントの数値</param>
        /// <returns>送信結果</returns>
        public async Task<TrackResponse> TrackEvent(string category, string action, string label = null,
            int? value = null)
        {
            try
            {
                // A new client with its own handler is built for each call and disposed when the
                // block ends, after the response has been turned into a result.
                using (var client = this.CreateHttpClient())
                {
                    // トラッキングイベント用のURLを生成
                    var url = this.UrlCreater.CreateTrackingEventUrl(category, action, label, value);
                    // URLをGET
                    var response = await client.GetAsync(url);

                    // トラック送信結果を生成して返す
                    return this.CreateTrackResponse(response);
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a network or proxy error, becomes a failed result. An HTTP
                // error status is not an exception and is reported by the response overload
                // instead.
                return this.CreateTrackResponse(e);
            }
        }

        /// <summary>
        /// 画面遷移トラックを送信します
        /// </summary>
        /// <param name="screenViewName">画面名</param>
        /// <returns>送信結果</returns>
        public async Task<TrackResponse> TrackScreenView(string screenViewName)
        {
            try
            {
                using (var client = this.CreateHttpClient())
                {
                    // 画面遷移用のURLを生成
                    var url = this.UrlCreater.CreteTrackingScreenViewUrl(screenViewName);
                    // URLをGET
                    var response = await client.GetAsync(url);

                    // トラック送信結果を生成して返す
                    return this.CreateTrackResponse(response);
                }
            }
            catch (Exception e)
            {
                return this.CreateTrackResponse(e);
            }
        }

        /// <summary>
        /// HTTPクライアントを作成します
        /// </summary>
        /// <returns>作成したHTTPクライアント</returns>
        private HttpClient CreateHttpClient()
        {
            // プロキシが設定されていれば、プロキシを設定したHttpClientを返します
            if (this.ProxyInformation != null)
            {
                return new HttpClient(this.CreateHttpClientHandler());
            }

            // プロキシが設定されていない場合はデフォルトのプロキシを利用したHttpClientを返します。
            return new HttpClient(this.CreateDefaultProxyClientHandler());
        }

        /// <summary>
        /// 自社アプリケーション設定のプロキシを経由するためのHttpClientHandlerを返します
        /// </summary>
        /// <returns>プロキシ設定</returns>
        private HttpClientHandler CreateHttpClientHandler()
        {
            // CreateHttpClient only calls this when proxy information exists, so the null branch
            // is not reached from there.
            if (this.ProxyInformation == null)
            {
                return null;
            }

            var handler = new HttpClientHandler();

            handler.Proxy = new WebProxy(this.ProxyInformation.Url);
            // The account and password are sent as proxy credentials, not as credentials for the
            // collect endpoint.
            handler.Proxy.Credentials = new NetworkCredential(this.ProxyInformation.Account,
                this.ProxyInformation.Password);
            handler.UseProxy = true;

            return handler;
        }

        /// <summary>
        /// デフォルトのプロキシ設定を利用するためのHttpClientHandlerを返します
        /// </summary>
        /// <returns>デフォルトのプロキシ設定</returns>
        private HttpClientHandler CreateDefaultProxyClientHandler()
        {
            // デフォルトのプロキシを取得
            var proxy = WebRequest.DefaultWebProxy;
            // This assigns the logged-on user's credentials to the shared default proxy object, so
            // the setting also applies to any other code in the process that uses that object.
            proxy.Credentials = CredentialCache.DefaultNetworkCredentials;

            // UseProxy makes requests go through the default proxy just obtained.
            return new HttpClientHandler
            {
                Proxy = proxy,
                UseProxy = true
            };
        }

        /// <summary>
        /// レスポンスから送信結果を生成します
        /// </summary>
        /// <param name="response">結果のレスポンス</param>
        /// <returns>送信結果</returns>
        private TrackResponse CreateTrackResponse(HttpResponseMessage response)
        {
            // IsSuccessStatusCode is true for 2xx statuses, so a typical 200 response becomes a
            // success with message "OK".
            return new TrackResponse(response.IsSuccessStatusCode, response.ReasonPhrase);
        }

        /// <summary>
        /// 例外情報から送信結果を生成します
        /// </summary>
        /// <param name="e">送信中に発生した例外</param>
        /// <returns>送信結果</returns>
        private TrackResponse CreateTrackResponse(Exception e)
        {
            // The inner exception's message is preferred, so a wrapping exception reports the text
            // of the error it wraps. Without an inner exception, the outer message is used.
            return new TrackResponse(false, e?.InnerException?.Message ?? e.Message);
        }

        #endregion Methods
    }
}
