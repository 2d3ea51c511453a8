/*
 * Creates client IDs as new random GUIDs, returned either as a Guid or as its default string form,
 * which the ID manager then saves in settings.
 */
namespace GoogleAnalyticsLib.ClientID
{
    using System;

    public class ClientIDCreater
    {
        /// <summary>
        /// クライアントIDを生成して返します
        /// </summary>
        /// <returns>生成したクライアントID</returns>
        public static Guid Create()
        {
            return Guid.NewGuid();
        }

        /// <summary>
        /// クライアントIDを生成して返します
        /// </summary>
        /// <returns>生成したクライアントID</returns>
        public static string CreateString()
        {
            return Create().ToString();
        }
    }
}
