/*
 * Debug dialog that lists every specific (non-neutral) culture with the current one preselected.
 * On the button click it applies the choice to the resource string lookups and closes.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using FaxJournalReport.Properties;

namespace FaxJournalReport.Views.DebugWindow
{
	/// <summary>
	/// selectLanguageDialog.xaml の相互作用ロジック
	/// </summary>
	public partial class SelectLanguageDialog : Window
	{

		public SelectLanguageDialog()
		{
			InitializeComponent();

			LangList.ItemsSource = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => !c.IsNeutralCulture);
			LangList.SelectedItem = CultureInfo.CurrentCulture;
		}

		private void button_Click(object sender, RoutedEventArgs e)
		{

			// A null selection casts to null, which sends later lookups back to the thread's
			// current UI culture.
			FaxJournalReport.Properties.Resources.Culture = (CultureInfo)LangList.SelectedItem;
			Close();
		}
	}
}
