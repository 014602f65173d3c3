/*
 * Sign-up window that creates its own view model, hooks its events on each data context change,
 * copies password text into it, and closes with a true dialog result on cancel or validation, the
 * latter then opening a login dialog with the event's string.
 */
using System;
using System.Windows;

namespace Seldevik.Babel
{
    /// <summary>
    /// Interaction logic for SignUp.xaml
    /// </summary>
    internal partial class SignUpView : Window
    {
        public SignUpView()
        {
            InitializeComponent();

            // Subscribed before DataContext is assigned so the first view model also gets wired.
            DataContextChanged += OnDataContextChanged;
            DataContext = new SignUpViewModel();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking a replaced view model stops it from closing this window.
            if(e.OldValue is SignUpViewModel oldValue)
            {
                oldValue.UserNameChanged -= OnSignUpValidated;
                oldValue.SignUpCancelled -= OpenSignIn;
            }
            if (e.NewValue is SignUpViewModel newValue)
            {
                newValue.UserNameChanged += OnSignUpValidated;
                newValue.SignUpCancelled += OpenSignIn;

            }
        }

        /// <summary>
        /// Copied by hand because PasswordBox.Password is not a dependency property and cannot be
        /// bound.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((SignUpViewModel)DataContext).Password = passwordBox.Password;
        }

        private void OnConfirmPasswordChanged(object sender, RoutedEventArgs e)
        {
            ((SignUpViewModel)DataContext).ConfirmPassword = confirmPasswordBox.Password;
        }

        private void OpenSignIn(object sender, EventArgs e)
        {
            DialogResult = true;
        }

        private void OnSignUpValidated(object sender, string e)
        {
            // Closes a window shown as a dialog, before the login dialog opens.
            DialogResult = true;
            var loginView = new LoginView(e);
            loginView.ShowDialog(Application.Current.MainWindow);
        }
    }
}
