/*
 * Backs a settings dialog that edits the UI culture and lists CR/LF line-feed choices. The chosen
 * culture lives only in a field until Submit, which writes it into two settings stores,
 * Babel.Properties and WPF.Properties, and saves both. Cancel reloads only the Babel store. Both
 * commands end by setting DialogResult for a bound view.
 */
namespace Seldevik.Babel.OptionViewModels
{
    using Babel.Properties;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using Seldevik.Windows.Mvvm;

    public class SettingViewModel : ViewModelBase
    {
        /// <summary>
        /// This array is shared by all instances and filled once by the static constructor.
        /// </summary>
        private static readonly CultureInfo[] _Cultures;

        private ObservableCollection<string> _LineFeedOptions;
        private int _SelectedLineFeedOption;
        private bool? _DialogResult;
        private string _Culture;

        private ICommand _SubmitCommand;
        private ICommand _CancelCommand;

        public SettingViewModel()
        {
            // Starts from the saved culture so the dialog opens on the current choice.
            this._Culture = Settings.Default.Culture;
            // The options are added in this order, so index 0 is CR and index 1 is LF.
            LineFeedOptions.Add("CR");
            LineFeedOptions.Add("LF");
        }

        public IEnumerable<CultureInfo> Cultures => _Cultures;

        public ObservableCollection<string> LineFeedOptions => this._LineFeedOptions ?? (this._LineFeedOptions = new ObservableCollection<string>());

        public int SelectedLineFeedOption
        {
            get => this._SelectedLineFeedOption;
            set
            {
                if (this._SelectedLineFeedOption == value) return;
                this._SelectedLineFeedOption = value;
                this.RaisePropertyChanged(nameof(this.SelectedLineFeedOption));
            }
        }

        public bool? DialogResult
        {
            get => this._DialogResult;
            set
            {
                if (this._DialogResult == value) return;
                this._DialogResult = value;
                this.RaisePropertyChanged(nameof(this.DialogResult));
            }
        }

        public string Culture
        {
            get => this._Culture;
            set
            {
                if (this._Culture == value) return;
                // Settings.Default is left alone here; Submit writes the final value.
                this._Culture = value;
                this.RaisePropertyChanged(nameof(this.Culture));
            }
        }

        public ICommand SubmitCommand => this._SubmitCommand ??
            (this._SubmitCommand = new DelegateCommand(Submit, CanSubmit));

        private bool CanSubmit() => true;

        private void Submit()
        {
            // Both stores receive the same culture, and each needs its own Save call to persist
            // it.
            Settings.Default.Culture = this._Culture;
            WPF.Properties.Settings.Default.Culture = this._Culture;
            Settings.Default.Save();
            WPF.Properties.Settings.Default.Save();
            this.DialogResult = true;
        }

        public ICommand CancelCommand => this._CancelCommand ??
            (this._CancelCommand = new DelegateCommand(this.Cancel));

        private void Cancel()
        {
            // Reload discards unsaved changes held in Settings.Default.
            Settings.Default.Reload();
            this.DialogResult = false;
        }

        /// <summary>
        /// Runs once before first use; Cultures yields ja-JP first, then en-US.
        /// </summary>
        static SettingViewModel() => _Cultures = new CultureInfo[2]
        {
            new CultureInfo("ja-JP"),
            new CultureInfo("en-US"),
        };
    }
}
