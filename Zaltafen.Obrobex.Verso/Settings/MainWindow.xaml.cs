/*
 * Edits the language setting. The constructor captions the window, refills native names and binds
 * the combo box to the supported languages. Save hands the chosen item to SettingsStore.Save.
 */
using Obrobex.Model.Config.Models.Application;
using Obrobex.Model.Config.Models.Translations;
using System.Linq;
using System.Windows;

namespace Obrobex.Revit.Addin.Settings
{
    /// <summary>
    /// Settings window: lists the supported languages with the selected one chosen; Save stores the choice.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The instance passed in is changed in place by Save, so the caller sees the new
        /// selection.
        /// </summary>
        private readonly ApplicationSettings settings;

        public MainWindow(ApplicationSettings settings)
        {
            InitializeComponent();
            this.settings = settings;

            SettingsTranslation translation = new SettingsTranslation();
            Title = translation.TextblockTitle;
            textblockTitle.Text = translation.TextblockTitle;
            textblockLanguage.Text = translation.TextblockLanguage;
            textblockParameters.Text = translation.TextblockParameters;
            buttonSave.Content = translation.SettingsButtonSave;
            buttonCancel.Content = translation.SettingsButtonCancel;

            LanguageSettings languages = settings.LanguageSettings;
            SettingsStore.SetNativeNames(languages);
            comboboxLanguage.ItemsSource = languages.SupportedLanguages;
            // Matched by CultureCode, so an equal language is found even when it is a different
            // object; with no match the combo box has no selection.
            comboboxLanguage.SelectedItem = languages.SupportedLanguages?.FirstOrDefault(x => x.CultureCode == languages.SelectedLanguage?.CultureCode);
        }

        private void ButtonSave_Click(object sender, RoutedEventArgs e)
        {
            SettingsStore.Save(settings, comboboxLanguage.SelectedItem as Language);
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }

        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
