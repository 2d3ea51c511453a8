namespace FaxJournalReport.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("FaxJournalReport.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このリソース クラスを使用して、すべての資源検索に関する現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   {キャンセル} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {削除をキャンセルしました} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CancelDelete {
            get {
                return ResourceManager.GetString("CancelDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {IPアドレスの確認方法} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string CheckIPAdress {
            get {
                return ResourceManager.GetString("CheckIPAdress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {接続} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {削除} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {該当履歴を削除してよろしいですか？} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string DeleteConfirmation {
            get {
                return ResourceManager.GetString("DeleteConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {以下の該当履歴を削除いたしました。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string DeleteSuccess {
            get {
                return ResourceManager.GetString("DeleteSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {利用可能な装置：} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {・AirPrint対応製品又はFacsimile専用機を利用したFAX機能の受信履歴を取得可能です。
        ///・同一ネットワーク内の装置のみ、検出可能です。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string DeviceDescription {
            get {
                return ResourceManager.GetString("DeviceDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置の情報取得に失敗しました。
        ///処理を終了します。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_Abnormality {
            get {
                return ResourceManager.GetString("Error_Abnormality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置が見つかりませんでした。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_NotFoundDevice {
            get {
                return ResourceManager.GetString("Error_NotFoundDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {見つからない場合は} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_NotFoundDevice_1 {
            get {
                return ResourceManager.GetString("Error_NotFoundDevice_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {以下をご確認ください。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_NotFoundDevice_2 {
            get {
                return ResourceManager.GetString("Error_NotFoundDevice_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {選択した装置はサポートしておりません。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_NotSupportDevice {
            get {
                return ResourceManager.GetString("Error_NotSupportDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {スタートアップロックがONのため処理ができません。
        ///装置の設定を確認してください。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_SecureFunctionLockON {
            get {
                return ResourceManager.GetString("Error_SecureFunctionLockON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {設定ロックがONのため処理ができません。
        ///装置の設定を確認してください。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_SettingLockON {
            get {
                return ResourceManager.GetString("Error_SettingLockON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置への接続に失敗しました。
        ///・Wi-Fi直接接続の場合は、装置とPCが通信可能な状態であるかを確認してください。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_TimeOut_LAN {
            get {
                return ResourceManager.GetString("Error_TimeOut_LAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置への接続に失敗しました。
        ///・USB接続の場合は、装置とPCが正しく接続された状態であるかを確認してください。
        ///} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_TimeOut_USB {
            get {
                return ResourceManager.GetString("Error_TimeOut_USB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置が使用中です。すべての処理が完了した後に再度お試しください。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Error_UsingDevice {
            get {
                return ResourceManager.GetString("Error_UsingDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {例：192.168.0.1} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ExIPAdress {
            get {
                return ResourceManager.GetString("ExIPAdress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {CSV出力} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ExportCSV {
            get {
                return ResourceManager.GetString("ExportCSV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {情報} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {IPアドレス：} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string IPAddress {
            get {
                return ResourceManager.GetString("IPAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {ソフトウェア使用許諾書} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string License {
            get {
                return ResourceManager.GetString("License", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {FaxJournalReport ソフトウェア使用許諾書} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string LicenseHeader {
            get {
                return ResourceManager.GetString("LicenseHeader", resourceCulture);
            }
        }
        
        public static string LisenceSentences {
            get {
                return ResourceManager.GetString("LisenceSentences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置が選択されていません。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NoSelectDevice {
            get {
                return ResourceManager.GetString("NoSelectDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {レポート取得} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ObtainingReport {
            get {
                return ResourceManager.GetString("ObtainingReport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {OK} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {印刷} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {検索開始} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置を検索しています。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Searching {
            get {
                return ResourceManager.GetString("Searching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {本アプリケーションは、
        ///対応モデルの装置から受信履歴を取得する
        ///CSV形式でエクスポートすることが
        ///できます。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectDevice_Sentence {
            get {
                return ResourceManager.GetString("SelectDevice_Sentence", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {装置選択画面} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SelectDevice_Title {
            get {
                return ResourceManager.GetString("SelectDevice_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {送信情報} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SendInformation {
            get {
                return ResourceManager.GetString("SendInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {手動登録} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SetManually {
            get {
                return ResourceManager.GetString("SetManually", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {FaxJournalReport} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {使用情報} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UsageInformation {
            get {
                return ResourceManager.GetString("UsageInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {使用情報ソフトウェア使用許諾書} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UsageInformationHeader {
            get {
                return ResourceManager.GetString("UsageInformationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {「使用情報」として取得する情報は、製品の技術データであり、個人情報は含まれていません。
        ///・GoogleAnalyticsによるユーザデータの収集と当データの使用
        /// 使用情報は匿名で送信され、当社製品ならびにサービスの品質向上を主な目的としたマーケティング活動の支援に利用されます。} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UsageInformationSentences {
            get {
                return ResourceManager.GetString("UsageInformationSentences", resourceCulture);
            }
        }
        
        /// <summary>
        ///   {バージョン情報} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
    }
}
