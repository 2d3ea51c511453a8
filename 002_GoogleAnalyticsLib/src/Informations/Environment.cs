namespace GoogleAnalyticsLib.Informations
{
    /// <summary>
    /// Fixed environment values; any of them left null is not sent.
    /// </summary>
    public class Environment : IEnvironment
    {
        /// <summary>
        /// ディスプレイサイズ
        /// </summary>
        public Dimensions DisplaySize { get; }

        /// <summary>
        /// 言語設定
        /// </summary>
        public string Language { get; }

        /// <summary>
        /// OS名
        /// </summary>
        public string OS { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="language">言語設定</param>
        /// <param name="displaySize">ディスプレイサイズ</param>
        /// <param name="os">OS名</param>
        public Environment(string language = null, Dimensions displaySize = null, string os = null)
        {
            // OS is stored here but is not added to the URL.
            this.DisplaySize = displaySize;
            this.Language = language;
            this.OS = os;
        }
    }
}
