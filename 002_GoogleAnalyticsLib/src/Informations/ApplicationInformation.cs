namespace GoogleAnalyticsLib.Informations
{
    /// <summary>
    /// Immutable application name and optional version, sent as an and av.
    /// </summary>
    public class ApplicationInformation : IApplicationInformation
    {
        /// <summary>
        /// アプリケーション名
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// アプリケーションバージョン
        /// </summary>
        public string Version { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name">アプリケーション名</param>
        public ApplicationInformation(string name)
        {
            // Version stays null here, so the av parameter is left out.
            this.Name = name;
            this.Version = null;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="name">アプリケーション名</param>
        /// <param name="version">アプリケーションバージョン</param>
        public ApplicationInformation(string name, string version)
        {
            // A null version also leaves av out.
            this.Name = name;
            this.Version = version;
        }
    }
}
