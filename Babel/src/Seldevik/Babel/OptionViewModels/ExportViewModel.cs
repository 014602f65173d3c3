/*
 * Backs an export-units dialog. The constructor turns the unit string of a shared ExportSetting
 * into one of two flags, metric or inch. Submit turns the flags back into a unit string and adds a
 * format suffix when the DXF format is Astm. Cancel only sets DialogResult and leaves Setting
 * untouched. The setting object is changed in place, so whoever passed it in sees the new Unit
 * after Submit.
 */
namespace Seldevik.Babel.OptionViewModels
{
    using System;
    using System.Windows.Input;
    using System.Configuration;
    using Seldevik.PGM.DXF;
    using Seldevik.Windows.Mvvm;

    public class ExportViewModel : ViewModelBase
    {
        private string _DxfFormat;
        private ExportSetting _Setting;
        private bool _ButtonMetricIsChecked;
        private bool _ButtonInchIsChecked;
        private bool? _DialogResult;

        private ICommand _SubmitCommand;
        private ICommand _CancelCommand;

        /// <summary>
        /// UnitChecking runs after Setting is assigned and reads the unit passed in, so a null unit
        /// throws at ToLower here.
        /// </summary>
        public ExportViewModel(ExportSetting Setting, string DxfFormat)
        {
            this.Setting = Setting;
            _DxfFormat = DxfFormat;
            UnitChecking(Setting.Unit);
        }

        public ExportSetting Setting
        {
            get => this._Setting;
            set
            {
                if (this._Setting == value) return;
                this._Setting = value;
                this.RaisePropertyChanged(nameof(this.Setting));
            }
        }

        public bool ButtonMetricIsChecked
        {
            get => this._ButtonMetricIsChecked;
            set => this._ButtonMetricIsChecked = value;
        }

        public bool ButtonInchIsChecked
        {
            get => this._ButtonInchIsChecked;
            set => this._ButtonInchIsChecked = value;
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

        /// <summary>
        /// The command is built on first read and then cached, so the view always binds the same
        /// instance.
        /// </summary>
        public ICommand SubmitCommand => this._SubmitCommand ??
            (this._SubmitCommand = new DelegateCommand(this.Submit, this.CanSubmit));

        private bool CanSubmit() => true;

        public void Submit()
        {
            UnitSetting();
            this.DialogResult = true;
        }

        public ICommand CancelCommand => this._CancelCommand ??
            (this._CancelCommand = new DelegateCommand(this.Cancel));

        private void Cancel() => this.DialogResult = false;

        /// <summary>
        /// Matching ignores case and surrounding spaces, and at most one flag is set to true here
        /// while neither is cleared. For example, "UNIT_INCH_FORMAT" becomes "unit_inch_format" and
        /// checks inch, while "UNIT_METRIC" matches nothing and falls through to the metric
        /// default.
        /// </summary>
        public void UnitChecking(string uints)
        {
            if (uints.ToLower().Trim() == UnitMethod.mm.ToString()
                || uints.ToLower().Trim() == UnitMethod.cm.ToString())
            {
                this.ButtonMetricIsChecked = true;
                return;
            }

            if (uints.ToLower().Trim() == UnitMethod.inch.ToString()
                || uints.ToLower().Trim() == UnitMethod.feet.ToString()
                || uints.ToLower().Trim() == UnitMethod.yard.ToString()
                || uints.ToLower().Trim() == "unit_inch"
                || uints.ToLower().Trim() == "unit_inch_format")
            {
                this.ButtonInchIsChecked = true;
                return;
            }

            this.ButtonMetricIsChecked = true;
        }

        public void UnitSetting()
        {
            // Metric is tested first, so if both flags are true the metric strings win.
            if (this.ButtonMetricIsChecked)
            {
                // This is an exact, case-sensitive comparison with the enum member name. For
                // example, Astm with inch checked stores "UNIT_INCH_FORMAT", and any other format
                // stores "UNIT_INCH".
                if (this._DxfFormat == DxfFileFormat.Astm.ToString())
                {
                    this.Setting.Unit = "UNIT_METRIC_FORMAT";
                    return;
                }
                this.Setting.Unit = "UNIT_METRIC";
                return;
            }

            if (this.ButtonInchIsChecked)
            {
                if (this._DxfFormat == DxfFileFormat.Astm.ToString())
                {
                    this.Setting.Unit = "UNIT_INCH_FORMAT";
                    return;
                }
                this.Setting.Unit = "UNIT_INCH";
                return;
            }

            this.Setting.Unit = "UNIT_METRIC";
        }
    }
}
