using System;
using System.Windows;

namespace Seldevik.Babel
{
    /// <summary>
    /// Sign-in window over LoginViewModel. A sign-in closes it with true (the view model has then
    /// updated MainViewModel); the sign-up button closes it and opens SignUpView, and a cancelled
    /// sign-up brings the sign-in back.
    /// </summary>
    internal partial class LoginView : Window
    {
        private readonly LoginViewModel viewModel;

        public LoginView() : this(null)
        {
        }

        /// <summary>Opens with the given user name filled in, e.g. after a confirmed sign-up.</summary>
        public LoginView(string userName)
        {
            InitializeComponent();
            viewModel = new LoginViewModel();
            if (userName != null)
                viewModel.UserName = userName;
            viewModel.LoginSucceeded += OnLoginSucceeded;
            viewModel.SignUpRequested += OnSignUpRequested;
            DataContext = viewModel;
        }

        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            viewModel.Password = passwordBox.Password;
        }

        private void OnNewPasswordChanged(object sender, RoutedEventArgs e)
        {
            viewModel.NewPassword = newPasswordBox.Password;
        }

        private void OnLoginSucceeded(object sender, EventArgs e)
        {
            Dispatcher.Invoke(new Action(() => DialogResult = true));
        }

        private void OnSignUpRequested(object sender, EventArgs e)
        {
            var owner = Owner ?? Application.Current.MainWindow;
            var signUpView = new SignUpView();
            var cancelled = false;
            ((SignUpViewModel)signUpView.DataContext).SignUpCancelled += (s, a) => cancelled = true;
            DialogResult = false;
            signUpView.ShowDialog(owner);
            if (cancelled)
                new LoginView(viewModel.UserName).ShowDialog(owner);
        }
    }
}
