/*
 * Builds Measurement Protocol GET URLs for the collect endpoint. Each public method builds the
 * pairs for its hit type. CreateUrl puts the common and application pairs before them and any
 * environment pairs after them, then joins them into one escaped query string. The tracking ID,
 * client ID, application and environment are fixed at construction and shared by every URL the
 * instance builds.
 */
namespace GoogleAnalyticsLib
{
    #region Namespaces

    using System.Collections.Generic;
    using System.Linq;

    using GoogleAnalyticsLib.Informations;

    #endregion Namespaces

    public class GoogleAnalysticsUrl
    {
        #region Fields

        /// <summary>
        /// バージョン
        /// </summary>
        private const string Version = "1";

        /// <summary>
        /// アナリティクス送信先URL
        /// </summary>
        private const string GoogleAnalysticsCollectUrl = @"http://www.google-analytics.com/collect";

        #endregion Fields

        #region Constructors

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public GoogleAnalysticsUrl(string trackingID, string clientID, IApplicationInformation appliInfo,
            IEnvironment environment = null)
        {
            this.ApplicationInformation = appliInfo;
            // Environment may be null; the environment builder then adds no pairs.
            this.Environment = environment;
            this.TrackingID = trackingID;
            this.ClientID = clientID;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// アプリ情報
        /// </summary>
        private IApplicationInformation ApplicationInformation { get; }

        /// <summary>
        /// 利用者環境
        /// </summary>
        private IEnvironment Environment { get; }

        /// <summary>
        /// トラッキングID
        /// </summary>
        private string TrackingID { get; }

        /// <summary>
        /// クライアントID
        /// </summary>
        private string ClientID { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// イベントのトラック用URLを生成します。
        /// </summary>
        /// <param name="category">イベントの分類（カテゴリ）</param>
        /// <param name="action">イベントのアクション（操作対象）</param>
        /// <param name="label">イベントのラベル。アクションにさらに追加情報を付けて集計を細分化します。</param>
        /// <param name="value">イベントの数値</param>
        /// <returns>トラック用URL</returns>
        public string CreateTrackingEventUrl(string category, string action, string label = null, int? value = null)
        {
            var addingList = this.CreateTrackingEventParameters(category, action, label, value);
            return this.CreateUrl(addingList);
        }

        /// <summary>
        /// 画面遷移のトラック用URLを生成します。
        /// </summary>
        /// <param name="screenName">画面名</param>
        /// <returns>トラック用URL</returns>
        public string CreteTrackingScreenViewUrl(string screenName)
        {
            var addingList = this.CreateScreenViewParameters(screenName);
            return this.CreateUrl(addingList);
        }

        /// <summary>
        /// Pairs come in this order: v, tid, cid, an, av, then the hit pairs, then ul and sr. For
        /// example, tracking ID "T", client ID "C" and app "App" with no version or environment
        /// give a screen view of "Main" as
        /// collect?v=1&amp;tid=T&amp;cid=C&amp;an=App&amp;t=screenview&amp;cd=Main.
        /// </summary>
        private string CreateUrl(List<KeyValuePair<string, string>> addingList)
        {
            // 共通情報
            var common = this.CreateCommonParameters();
            // アプリケーション情報
            var appInfo = this.CreateApplicationInformationParameters();
            // 利用者環境情報
            var env = this.CreateEnvironmentInformationParameters();

            // クエリパラメータを生成
            var query = common.Concat(appInfo).Concat(addingList).Concat(env);

            // Google Analysticsトラック用のURLを返します。
            return GoogleAnalysticsCollectUrl + "?" + this.CreateParameters(query);
        }

        /// <summary>
        /// Each value is URL-encoded, so a value holding "&amp;", "=", a space or non-ASCII text
        /// stays one value.
        /// </summary>
        private string CreateParameters(IEnumerable<KeyValuePair<string, string>> list)
        {
            // The string is built by repeated concatenation, with an ampersand after every pair
            // that is trimmed once at the end.
            var result = "";
            foreach (var kvp in list)
            {
                // Keys are written unescaped because they are fixed ASCII names. A null value
                // becomes an empty value such as "ec=", and a value "A B" becomes "A%20B".
                result += kvp.Key + "=" + System.Uri.EscapeDataString(kvp.Value ?? "") + "&";
            }

            // TrimEnd removes only trailing ampersands. An empty list yields an empty string.
            return result.TrimEnd('&');
        }

        /// <summary>
        /// 共通情報を生成します
        /// </summary>
        private List<KeyValuePair<string, string>> CreateCommonParameters()
        {
            // These three pairs are always emitted. If the tracking or client ID is null, its
            // value is sent empty.
            return new List<KeyValuePair<string, string>>
            {
                // プロトコルバージョン (必須)
                new KeyValuePair<string, string>("v", Version),
                // トラッキングID ※ユーザーごとに変化する情報ではありません (必須)
                new KeyValuePair<string, string>("tid", this.TrackingID),
                // クライアントID ※ユーザーを一意に特定できる匿名の値（必須）
                new KeyValuePair<string, string>("cid", this.ClientID)
            };
        }

        /// <summary>
        /// アプリケーション情報を生成します
        /// </summary>
        private List<KeyValuePair<string, string>> CreateApplicationInformationParameters()
        {
            // The application information must not be null, because its Name is read here
            // unconditionally.
            var list = new List<KeyValuePair<string, string>>
            {
                // アプリケーション名 (必須)
                new KeyValuePair<string, string>("an", this.ApplicationInformation.Name)
            };

            // Only a null version is skipped; an empty string is still sent as "av=".
            if (this.ApplicationInformation.Version != null)
            {
                // アプリケーションのバージョン
                list.Add(new KeyValuePair<string, string>("av", this.ApplicationInformation.Version));
            }

            return list;
        }

        /// <summary>
        /// 環境情報を生成します
        /// </summary>
        private List<KeyValuePair<string, string>> CreateEnvironmentInformationParameters()
        {
            var list = new List<KeyValuePair<string, string>>();

            // The null-conditional operator covers a missing environment as well as a missing
            // language, and both cases simply drop the pair.
            if (this.Environment?.Language != null)
            {
                list.Add(new KeyValuePair<string, string>("ul", this.Environment.Language));
            }

            if (this.Environment?.DisplaySize != null)
            {
                // Width comes first, so a 1920 by 1040 area gives "sr=1920x1040". DisplaySize is
                // read three times here, so a computed property is evaluated three times.
                var size = this.Environment.DisplaySize.Width + "x" + this.Environment.DisplaySize.Height;
                list.Add(new KeyValuePair<string, string>("sr", size));
            }

            return list;
        }

        /// <summary>
        /// イベントトラック情報を生成します
        /// </summary>
        /// <param name="category">イベントの分類（カテゴリ）</param>
        /// <param name="action">イベントのアクション（操作対象）</param>
        /// <param name="label">イベントのラベル。アクションにさらに追加情報を付けて集計を細分化します。</param>
        /// <param name="value">イベントの数値</param>
        private List<KeyValuePair<string, string>> CreateTrackingEventParameters(string category, string action, string label = null, int? value = null)
        {
            // Category and action are always included, even when null, and then escape to empty
            // values.
            var list = new List<KeyValuePair<string, string>>
            {
                // ヒットタイプ（必須）
                new KeyValuePair<string, string>("t", "event"),
                new KeyValuePair<string, string>("ec", category),
                new KeyValuePair<string, string>("ea", action)
            };

            // A null label omits el entirely, while an empty label is sent as "el=".
            if (label != null)
            {
                list.Add(new KeyValuePair<string, string>("el", label));
            }

            if (value != null)
            {
                // A value of 5 gives "ev=5"; a null value omits ev.
                list.Add(new KeyValuePair<string, string>("ev", value.Value.ToString()));
            }

            return list;
        }

        /// <summary>
        /// 画面遷移トラック情報を生成します
        /// </summary>
        /// <param name="screenName">画面名</param>
        private List<KeyValuePair<string, string>> CreateScreenViewParameters(string screenName)
        {
            // Screen views carry only the hit type and the screen name under cd.
            return new List<KeyValuePair<string, string>>
            {
                // ヒットタイプ（必須）
                new KeyValuePair<string, string>("t", "screenview"),
                new KeyValuePair<string, string>("cd", screenName)
            };
        }

        #endregion Methods
    }
}
