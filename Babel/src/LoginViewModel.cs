/*
 * Drives a login screen by holding the entered email, password, reset code and new password, and
 * exposing commands that call a Cognito account service, with failures shown in ErrorMessage or a
 * message box. A successful sign-in writes the email to the executable's app settings, which the
 * constructor reads back to prefill the next session. It then marks the app's main view model as
 * logged on and raises LoginSucceeded. Sign-up is only handed on to listeners through
 * SignUpRequested.
 */
using System;
using System.Configuration;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Seldevik.Windows.Mvvm;
using Seldevik.Babel;
using Seldevik.Babel.Properties;

internal class LoginViewModel : ViewModelBase
{
    public event EventHandler LoginSucceeded;
    public event EventHandler SignUpRequested;

    private string _userName;
    private string _verifyCode;
    private string _password;
    private string _newPassword;
    private string _errorMessage;
    private ICommand _loginCommand;
    private ICommand _signUpCommand;
    private ICommand _requestCodeCommand;
    private ICommand _resetPasswordCommand;

    public LoginViewModel()
    {
        // Prefills the email saved by the last successful login; it stays null when the key is
        // absent.
        UserName = ConfigurationManager.AppSettings["LoginEmail"];
    }

    #region Properties

    public string UserName
    {
        get { return _userName; }
        set
        {
            if (_userName != value)
            {
                // Editing the email clears any earlier error so a stale failure message does not
                // linger.
                ErrorMessage = null;
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }
    }

    public string ResetVerifyCode
    {
        get { return _verifyCode; }
        set
        {
            if (_verifyCode != value)
            {
                _verifyCode = value;
                RaisePropertyChanged("ResetVerifyCode");
            }
        }
    }

    public string Password
    {
        get { return _password; }
        set
        {
            if (_password != value)
            {
                _password = value;
                ErrorMessage = null;
                RaisePropertyChanged("Password");
            }
        }
    }

    public string NewPassword
    {
        get { return _newPassword; }
        set
        {
            if (_newPassword != value)
            {
                _newPassword = value;
                RaisePropertyChanged("NewPassword");
            }
        }
    }

    public string ErrorMessage
    {
        get { return _errorMessage; }
        set
        {
            if (value != _errorMessage)
            {
                _errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }
    }

    /// <summary>
    /// Commands are built lazily on first access and the same instance is returned afterwards.
    /// </summary>
    public ICommand LoginCommand { get { return _loginCommand ?? (_loginCommand = new DelegateCommand(Login, CanLogin)); } }

    private bool CanLogin()
    {
        // Login stays unavailable until both email and password are non-empty.
        if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
            return false;

        return true;
    }

    public ICommand SignUpCommand { get { return _signUpCommand ?? (_signUpCommand = new DelegateCommand(SignUp, CanSignUp));}}

    private bool CanSignUp() => true;

    public ICommand RequestCodeCommand { get { return _requestCodeCommand ?? (_requestCodeCommand = new DelegateCommand(RequestCode)); }}

    public ICommand ResetPasswordCommand { get { return _resetPasswordCommand ?? (_resetPasswordCommand = new DelegateCommand(ResetPassword)); }}

    #endregion

    #region Methods

    /// <summary>
    /// Runs as async void, so every exception must be handled here or it escapes the command.
    /// </summary>
    private async void Login()
    {
        var accountService = new CognitoAccountService();
        try
        {
            await accountService.SignInAsync(UserName, Password);

            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);

            // Removes the key before adding it so the saved setting holds only the new email.
            config.AppSettings.Settings.Remove("LoginEmail");
            config.AppSettings.Settings.Add("LoginEmail", UserName);
            config.Save(ConfigurationSaveMode.Modified);

            DoSuccessLogin();
        }
        catch (ConfigurationErrorsException)
        {
            ErrorMessage = Resources.Msg_Run_As_Admin;
        }
        catch (Exception)
        {
            ErrorMessage = Resources.Auth_Invalid_Username_Password;
        }
    }

    private void SignUp()
    {
        DoSignUpRequested();
    }

    private void DoSuccessLogin()
    {
        // With no LoginSucceeded handler attached, the main view model is not updated either.
        if (LoginSucceeded != null)
        {
            // Runs on the UI dispatcher so the main view model changes happen on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(UpdateMainViewModel));
            LoginSucceeded(this, EventArgs.Empty);
        }
    }

    private async void RequestCode()
    {
        try
        {
            var email = UserName;
            await new CognitoAccountService().GetUserAsync(email);
            // Shows a fixed confirmation text; any exception's message is shown instead.
            MessageBox.Show("인증 코드 요청이 완료되었습니다.");
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private async void ResetPassword()
    {
        var accountService = new CognitoAccountService();
        try
        {
            // Uses the current UserName as the account, so the email field must be filled in
            // before resetting.
            await accountService.ConfirmForgotPasswordAsync(UserName, ResetVerifyCode, NewPassword);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    private void DoSignUpRequested()
    {
        if (SignUpRequested != null)
            SignUpRequested(this, EventArgs.Empty);
    }

    private void UpdateMainViewModel()
    {
        App.MainViewModel.IsLogOn = true;
        App.MainViewModel.UserName = UserName;
    }

    #endregion
}
