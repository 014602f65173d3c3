namespace Seldevik.Babel.Properties {
    
    
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.Se" +
    "ttingsSingleFileGenerator", "17.6.0.0")]
  public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
    public static Settings Default {
      get {
        return defaultInstance;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("ko")]
    public string UICulture {
      get {
        return ((string)(this["UICulture"]));
      }
      set {
        this["UICulture"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("ko")]
    public string Culture {
      get {
        return ((string)(this["Culture"]));
      }
      set {
        this["Culture"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string Uint {
      get {
        return ((string)(this["Uint"]));
      }
      set {
        this["Uint"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string MailSender2 {
      get {
        return ((string)(this["MailSender2"]));
      }
      set {
        this["MailSender2"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string companyName {
      get {
        return ((string)(this["companyName"]));
      }
      set {
        this["companyName"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string Name {
      get {
        return ((string)(this["Name"]));
      }
      set {
        this["Name"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string Contact {
      get {
        return ((string)(this["Contact"]));
      }
      set {
        this["Contact"] = value;
      }
    }
        
    [global::System.Configuration.UserScopedSettingAttribute()]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Configuration.DefaultSettingValueAttribute("")]
    public string ExportPath {
      get {
        return ((string)(this["ExportPath"]));
      }
      set {
        this["ExportPath"] = value;
      }
    }
  }
}
