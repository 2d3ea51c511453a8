namespace GoogleAnalyticsLib.Informations
{
    /// <summary>
    /// Either value may be null, and that value is then not sent.
    /// </summary>
    public interface IEnvironment
    {
        /// <summary>
        /// 使用言語
        /// </summary>
        string Language { get; }

        /// <summary>
        /// ディスプレイ解像度
        /// </summary>
        Dimensions DisplaySize { get; }
    }
}
