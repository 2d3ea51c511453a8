namespace GoogleAnalyticsLib.Informations
{
    /// <summary>
    /// Name is always sent, and Version only when it is not null.
    /// </summary>
    public interface IApplicationInformation
    {
        /// <summary>
        /// アプリケーション名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// アプリケーションバージョン
        /// </summary>
        string Version { get; }
    }
}
