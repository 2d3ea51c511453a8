namespace GoogleAnalyticsLib.Informations
{
    /// <summary>
    /// Proxy address and credentials used instead of the system proxy.
    /// </summary>
    public class ProxyInformation
    {
        /// <summary>
        /// プロキシURL
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// アカウント
        /// </summary>
        public string Account { get; }

        /// <summary>
        /// パスワード
        /// </summary>
        public string Password { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="proxyUrl">プロキシURL</param>
        /// <param name="proxyAccount">アカウント</param>
        /// <param name="proxyPassword">パスワード</param>
        public ProxyInformation(string proxyUrl, string proxyAccount, string proxyPassword)
        {
            // Url must parse as a proxy URI when the handler is built, or the send fails.
            this.Url = proxyUrl;
            this.Account = proxyAccount;
            this.Password = proxyPassword;
        }
    }
}
