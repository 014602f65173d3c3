/*
 * Holds the export unit as an observable property, starting at "Metric", and copies it from a
 * settings file reader or to a settings file writer.
 */
using Seldevik.ComponentModel;

namespace Seldevik.Babel.OptionViewModels {
  public class ExportSetting : ObservableObject {
    private string unit;

    public ExportSetting() {
      this.Unit = "Metric";
    }

    public string Unit {
      get { return unit; }
      set {
        if (this.unit != value) {
          this.unit = value;
          base.RaisePropertyChanged("Unit");
        }
      }
    }

    public void Load() {
      var reader = new SettingFileReader();
      var setting = reader.Load();
      // Assigning through the setter raises "Unit" only when the loaded value differs.
      this.Unit = setting.Unit;
    }

    public void Save() {
      var writer = new SettingFileWriter();
      writer.Save(this);
    }
  }
}
