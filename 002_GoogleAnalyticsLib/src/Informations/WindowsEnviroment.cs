/*
 * Reports the current culture name and the primary screen's working area. Both are read live on
 * every property access and never cached.
 */
namespace GoogleAnalyticsLib.Informations
{
    using System.Globalization;
    using System.Windows.Forms;

    public class WindowsEnviroment : IEnvironment
    {
        public Dimensions DisplaySize
        {
            get { return new Dimensions(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height); }
        }

        public string Language
        {
            get { return CultureInfo.CurrentCulture.Name; }
        }
    }
}
