/*
 * Collects the fields for a new account in a WPF form, checks them with a FluentValidation rule
 * set, and registers the account through CognitoAccountService in two steps. Each account field
 * setter stores its value and reruns the validator. Validator error events are forwarded to the
 * view and copied into the Errors list. The sign-up command is enabled once the text fields are
 * filled, the passwords match and the validator reports no errors; a successful call reveals the
 * verification box. The verify command confirms the code and raises UserNameChanged, while cancel
 * raises SignUpCancelled for whatever hosts the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Seldevik.Babel.Properties;
using Seldevik.Babel.Validation;
using Seldevik.Globalization;
using Seldevik.Windows.Mvvm;
using FluentValidation;

/// <summary>
/// HasErrors and GetErrors for INotifyDataErrorInfo both read _validator directly rather than
/// keeping their own copy of the errors.
/// </summary>
internal class SignUpViewModel : ValidatedViewModelBase, INotifyDataErrorInfo
{
    public event EventHandler<string> UserNameChanged;
    public event EventHandler SignUpCancelled;

    private readonly Seldevik.Babel.Validation.IValidator<SignUpViewModel> _validator;
    private readonly IList<CountryCode> _countryCallingCodes;

    private string _username;
    private string _name;
    private string _email;
    private string _phone;
    private string _password;
    private string _confirmPassword;
    private bool _isAgreeTerms;
    private string _verifyCode;
    private Visibility _showVerifyCodeInputBox = Visibility.Collapsed;
    /// <summary>
    /// Flat list of current error messages, rebuilt from the validator by UpdateErrors for display;
    /// binding gets per-property errors separately through GetErrors.
    /// </summary>
    private IList<string> _errors;
    private CountryCode _countryCallingCode;
    private ICommand _signUpCommand;
    private ICommand _verifyCodeCommand;
    private ICommand _signUpCancelCommand;
    private ICommand _showTermsOfServiceCommand;

    public SignUpViewModel()
    {
        _validator = new SignUpValidator();
        _countryCallingCodes = GetCountryCallingCodes();

        // Subscribing before the first RefreshValidation lets any ErrorsChanged raised by that
        // pass reach the view. UpdateErrors then fills Errors whether or not an event fired, so
        // the blank-field messages show from the start.
        _validator.ErrorsChanged += _validator_ErrorsChanged;
        RefreshValidation();
        UpdateErrors();
    }

    /// <summary>
    /// Builds one entry per dial code, so a country listed with two dial codes yields two items
    /// that share the same Name and Alpha3Code.
    /// </summary>
    private IList<CountryCode> GetCountryCallingCodes()
    {
        var countryCallingCodeList = new List<CountryCode>();
        foreach (var entry in CountryCallingCode.GetCodes())
            foreach (string dial in entry.DialCodes)
                countryCallingCodeList.Add(new CountryCode() { Name = entry.Name, Alpha3Code = entry.Alpha3, DialCode = dial });
        return countryCallingCodeList;
    }

    public string UserName
    {
        get { return _username; }
        set
        {
            if (_username != value)
            {
                _username = value;
                RaisePropertyChanged(nameof(UserName));
                RefreshValidation();
            }
        }
    }

    public string Name
    {
        get { return _name; }
        set
        {
            if (_name != value)
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
                RefreshValidation();
            }
        }
    }

    public string Email
    {
        get { return _email; }
        set
        {
            if (_email != value)
            {
                _email = value;
                RaisePropertyChanged(nameof(Email));
                RefreshValidation();
            }
        }
    }

    public string Phone
    {
        get { return _phone; }
        set
        {
            if (_phone != value)
            {
                _phone = value;
                RaisePropertyChanged(nameof(Phone));
                RefreshValidation();
            }
        }
    }

    /// <summary>
    /// The getter is private and no change notification is raised, so the view can write the
    /// password but binding cannot read it back. The nested validator can still read it, because
    /// nested types can see the outer class's private members.
    /// </summary>
    public string Password
    {
        private get { return _password; }
        set
        {
            if (_password != value)
            {
                _password = value;
                RefreshValidation();
            }
        }
    }

    /// <summary>
    /// Has the same write-only shape as Password. Validate runs every rule on each rerun, so
    /// changing either password updates the mismatch result.
    /// </summary>
    public string ConfirmPassword
    {
        private get { return _confirmPassword; }
        set
        {
            if (_confirmPassword != value)
            {
                _confirmPassword = value;
                RefreshValidation();
            }
        }
    }

    public bool IsAgreeTerms
    {
        get { return _isAgreeTerms; }
        set
        {
            if (_isAgreeTerms != value)
            {
                _isAgreeTerms = value;
                RaisePropertyChanged(nameof(IsAgreeTerms));
                RefreshValidation();
            }
        }
    }

    public string VerifyCode
    {
        get { return _verifyCode; }
        set
        {
            if (value != _verifyCode)
            {
                _verifyCode = value;
                RaisePropertyChanged(nameof(VerifyCode));
            }
        }
    }

    public Visibility ShowVerifyCodeInputBox
    {
        get { return _showVerifyCodeInputBox; }
        set
        {
            if (value != _showVerifyCodeInputBox)
            {
                _showVerifyCodeInputBox = value;
                RaisePropertyChanged(nameof(ShowVerifyCodeInputBox));
            }
        }
    }

    public bool HasErrors => _validator.HasErrors;

    /// <summary>
    /// The setter compares by reference, so a different list object raises PropertyChanged even
    /// when its contents are equal.
    /// </summary>
    public IList<string> Errors { get => _errors; set { if (value != _errors) { _errors = value; RaisePropertyChanged(nameof(Errors)); } } }

    public IList<CountryCode> CountryCallingCodes => _countryCallingCodes;

    public CountryCode SelectedCountryCode
    {
        get
        {
            // The default is picked lazily from the machine's region, with "CAN" used when the
            // region name is null. If no entry matches, the field stays null and the lookup is
            // repeated on the next read.
            if (_countryCallingCode == null)
            {
                string curRegion = RegionInfo.CurrentRegion.ThreeLetterISORegionName;
                
                if (curRegion == null)
                    curRegion = "CAN";

                _countryCallingCode = CountryCallingCodes.FirstOrDefault(x => x.Alpha3Code == curRegion);
            }
            return _countryCallingCode;
        }

        set { if (_countryCallingCode != value) { _countryCallingCode = value; RaisePropertyChanged(nameof(SelectedCountryCode)); } }
    }

    public ICommand SignUpCommand { get { return _signUpCommand ?? (_signUpCommand = new DelegateCommand(SignUp, CanSignUp)); } }

    /// <summary>
    /// Runs as async void from the command, so a failed remote call is caught here and shown in a
    /// message box. Success only reveals the code box and raises no event.
    /// </summary>
    private async void SignUp()
    {
        var authService = new CognitoAccountService();
        try
        {
            // The number is sent as the dial code, which begins with "+", plus the phone with
            // leading zeros removed, so dial code "+44" and phone "07700" give "+447700".
            await authService.SignUpAsync(UserName, SelectedCountryCode.DialCode + Phone.TrimStart('0'), Password, Name, Email);

            ShowVerifyCodeInputBox = Visibility.Visible;
            MessageBox.Show(Resources.Auth_SignUpSuccess);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// The empty checks and the password comparison return first, so UpdateErrors runs only once
    /// every text field has content. The terms checkbox is not tested here and is enforced through
    /// the validator's IsAgreeTerms rule.
    /// </summary>
    private bool CanSignUp()
    {
        if (string.IsNullOrEmpty(Name)) return false;
        if (string.IsNullOrEmpty(Password)) return false;
        if (string.IsNullOrEmpty(ConfirmPassword)) return false;
        if (string.IsNullOrEmpty(Email)) return false;
        if (string.IsNullOrEmpty(Phone)) return false;
        if (string.IsNullOrEmpty(UserName)) return false;

        if (Password != ConfirmPassword) return false;

        // Refreshing Errors here keeps the on-screen list in step with HasErrors whenever
        // CanSignUp is evaluated.
        UpdateErrors();

        if (_validator.HasErrors) return false;

        return true;
    }

    public ICommand VerifyCodeCommand { get { return _verifyCodeCommand ?? (_verifyCodeCommand = new DelegateCommand(Verify, CanVerify)); } }

    /// <summary>
    /// Confirms the typed code against the same UserName that was used at sign-up. Only a
    /// successful confirmation raises UserNameChanged; a failure is shown as a message and raises
    /// no event.
    /// </summary>
    private async void Verify()
    {
        var authService = new CognitoAccountService();
        try
        {
            await authService.ConfirmSignUpAsync(UserName, VerifyCode);

            OnSignedUp(UserName);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// Always returns true, so the verify command stays enabled even before sign-up succeeds or
    /// while VerifyCode is empty.
    /// </summary>
    private bool CanVerify()
    {
        return true;
    }

    public ICommand SignUpCancelCommand { get { return _signUpCancelCommand ?? (_signUpCancelCommand = new DelegateCommand(SignUpCancel)); } }

    private void SignUpCancel()
    {
        OnSignUpCancel();
    }

    public ICommand ShowTermsOfServiceCommand { get { return _showTermsOfServiceCommand ?? (_showTermsOfServiceCommand = new DelegateCommand(ShowTermsOfService)); } }

    /// <summary>
    /// Opens the terms document at a path under the entry assembly's folder, then sets
    /// IsAgreeTerms, whose setter reruns validation so the terms rule passes on that run.
    /// </summary>
    private void ShowTermsOfService()
    {
        Process.Start(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), Resources.TOS_Link));
        IsAgreeTerms = true;
    }

    /// <summary>
    /// The event carries the UserName property, so handlers receive the account name that was just
    /// confirmed.
    /// </summary>
    protected virtual void OnSignedUp(string username)
    {
        UserNameChanged?.Invoke(this, UserName);
    }

    protected virtual void OnSignUpCancel()
    {
        SignUpCancelled?.Invoke(this, EventArgs.Empty);
    }

    #region INotifyDataErrorInfo Members

    public IEnumerable GetErrors(string propertyName)
    {
        return _validator.GetErrors(propertyName);
    }

    private void UpdateErrors()
    {
        Errors = _validator.GetAllErrors();
    }

    #endregion INotifyDataErrorInfo Members

    public override void RefreshValidation()
    {
        _validator.Validate(this);
    }

    /// <summary>
    /// Forwards each per-property change to the view's INotifyDataErrorInfo listeners, then
    /// rebuilds the flat Errors list so both views of the errors agree.
    /// </summary>
    private void _validator_ErrorsChanged(object sender, DataErrorsChangedEventArgs e)
    {
        OnErrorsChanged(e);
        UpdateErrors();
    }

    /// <summary>
    /// SelectedCountryCode matches rows by Alpha3Code, and SignUp reads only DialCode.
    /// </summary>
    internal class CountryCode
    {
        public string Name { get; set; }
        public string Alpha3Code { get; set; }
        public string DialCode { get; set; }
    }

    internal class SignUpValidator : ModelErrorValidator<SignUpViewModel>
    {
        private static readonly string _userNameLabel, _nameLabel, _passwordLabel, _confirmPasswordLabel, _emailLabel, _phoneLabel,
            _cannotBeLeftBlank, _mustBeAtLeast, _mustContainNumber, _mustContainSpecial, _mustContainUpper, _mustContainLower,
            _confirmPasswordDoesNotMatch, _mustCheckTermsOfService;

        public SignUpValidator()
        {
            // Continue lets every property rule run, so each field shows its own error. Stop ends
            // a single chain at its first failure, so an empty password reports only the blank
            // message and not the length and character messages as well.
            ClassLevelCascadeMode = CascadeMode.Continue;
            RuleLevelCascadeMode = CascadeMode.Stop;

            RuleFor(account => account.UserName).NotEmpty().WithMessage(_userNameLabel + _cannotBeLeftBlank);
            RuleFor(account => account.Name).NotEmpty().WithMessage(_nameLabel + _cannotBeLeftBlank);

            // "Password1" passes every check: it has nine characters, upper and lower case
            // letters, and the digit 1. That digit also satisfies the last pattern, which accepts
            // any character outside A to Z and a to z.
            RuleFor(account => account.Password)
                .NotEmpty().WithMessage(_passwordLabel + _cannotBeLeftBlank)
                .MinimumLength(8).WithMessage(_passwordLabel + _mustBeAtLeast)
                .Matches("[A-Z]").WithMessage(_passwordLabel + _mustContainUpper)
                .Matches("[a-z]").WithMessage(_passwordLabel + _mustContainLower)
                .Matches("[0-9]").WithMessage(_passwordLabel + _mustContainNumber)
                .Matches("[^a-zA-Z]").WithMessage(_passwordLabel + _mustContainSpecial);

            // A null confirmation always fails. Otherwise the values are compared as ordinal,
            // case-sensitive strings against the current Password, so "abc" against "ABC" fails.
            RuleFor(account => account.ConfirmPassword)
                .Must((model, x) => x != null && x.Equals(model.Password))
                .WithMessage(_passwordLabel + _confirmPasswordDoesNotMatch);

            RuleFor(account => account.Email).NotEmpty().WithMessage(_emailLabel + _cannotBeLeftBlank);
            RuleFor(account => account.Phone).NotEmpty().WithMessage(_phoneLabel + _cannotBeLeftBlank);
            // The checkbox must be ticked; ShowTermsOfService also ticks it when it opens the
            // terms.
            RuleFor(account => account.IsAgreeTerms).Must(x => x.Equals(true)).WithMessage(_mustCheckTermsOfService);
        }

        /// <summary>
        /// The static constructor runs before the first instance is built, so these labels are set
        /// before the rule messages are joined. The resource text is read only once per process.
        /// </summary>
        static SignUpValidator()
        {
            _userNameLabel = string.Format("{0}", Resources.Auth_UserName);
            _nameLabel = string.Format("{0}", Resources.Auth_Name);
            _passwordLabel = string.Format("{0}", Resources.Auth_Password);
            _confirmPasswordLabel = string.Format("{0}", Resources.Auth_Confirm_Password);
            _emailLabel = string.Format("{0}", Resources.Auth_Email);
            _phoneLabel = string.Format("{0}", Resources.Auth_Phone);
            _cannotBeLeftBlank = string.Format("{0}", Resources.Auth_CannotBeLeftBlank);
            _mustBeAtLeast = string.Format("{0}", Resources.Auth_MustBeAtLeast);

            _mustContainNumber = string.Format("{0}", Resources.Auth_MustContainNumber);
            _mustContainSpecial = string.Format("{0}", Resources.Auth_MustContainSpecial);
            _mustContainUpper = string.Format("{0}", Resources.Auth_MustContainUpper);
            _mustContainLower = string.Format("{0}", Resources.Auth_MustContainLower);

            _confirmPasswordDoesNotMatch = string.Format("{0}", Resources.Auth_ConfirmPasswordDoesNotMatch);
            _mustCheckTermsOfService = Resources.Auth_MustCheckTermsOfService;
        }
    }
}
