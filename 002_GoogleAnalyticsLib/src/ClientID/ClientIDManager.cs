/*
 * Returns one lasting client ID from the settings store. The first call creates a GUID string and
 * saves it, and later calls read the saved value back.
 */
namespace GoogleAnalyticsLib.ClientID
{
    public class ClientIDManager
    {
        /// <summary>
        /// Load is read twice. A null or empty stored value counts as absent and causes a new ID to
        /// be created.
        /// </summary>
        public static string Get()
        {
            // すでに値が保存されていれば
            if (!string.IsNullOrEmpty(Load()))
            {
                // それを利用
                return Load();
            }

            // なければ作成
            return Create();
        }

        #region Methods

        /// <summary>
        /// クライアントIDを作成して返します。
        /// </summary>
        /// <returns>作成したクライアントID</returns>
        private static string Create()
        {
            string clientID = ClientIDCreater.CreateString();

            // Saving before returning means the next Get call finds this ID instead of creating
            // another.
            Save(clientID);

            return clientID;
        }

        private static string Load()
        {
            return GoogleAnalyticsLib.Properties.Settings.Default.ClientID_Data;
        }

        private static void Save(string clientID)
        {
            GoogleAnalyticsLib.Properties.Settings.Default.ClientID_Data = clientID;
            GoogleAnalyticsLib.Properties.Settings.Default.Save();
        }
        #endregion
    }
}
