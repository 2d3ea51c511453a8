namespace GoogleAnalyticsLib.Informations
{
    /// <summary>
    /// Width and height in pixels, sent as "WIDTHxHEIGHT".
    /// </summary>
    public class Dimensions
    {
        /// <summary>
        /// 高さ
        /// </summary>
        public int Height { get; }

        /// <summary>
        /// 幅
        /// </summary>
        public int Width { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        public Dimensions(int width, int height)
        {
            // The parameter order is width then height, while the assignments run the other way;
            // Width and Height still get the right values.
            this.Height = height;
            this.Width = width;
        }
    }
}
