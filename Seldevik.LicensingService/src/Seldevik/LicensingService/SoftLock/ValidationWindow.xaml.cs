/*
 * Keeps a window open until the machine is activated: the register panel sends the entered name
 * and email through ValidatorForService, then switches to the validation panel. The validate
 * button checks activation and stores the key in ValidationKey before the window is allowed to
 * close.
 */
using Seldevik.LicensingService.EvaluationServiceClient;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Seldevik.LicensingService.SoftLock
{
    /// <summary>
    /// ValidationWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ValidationWindow : Window
    {
        ValidatorForService _validator;
        /// <summary>
        /// While false, OnClosing cancels every close request, including the user's own.
        /// </summary>
        bool _isClosed = false;

        /// <summary>
        /// Stays null unless activation succeeds, so callers should read it only after the window
        /// has closed.
        /// </summary>
        public string ValidationKey { get; set; }

        public ValidationWindow()
        {
            InitializeComponent();

            _validator = new ValidatorForService(new ValidationTicket());
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (_isClosed == false)
            {
                e.Cancel = true;
            }
        }

        private void btnRegist_Click(object sender, RoutedEventArgs e)
        {
            _validator.Ticket.FirstName = txtFirstName.Text;
            _validator.Ticket.LastName = txtLastName.Text;
            _validator.Ticket.Email = txtEmail.Text;

            ValidationResult result = _validator.Regist();
            if (result == ValidationResult.Registed)
            {
                panRegister.Visibility = Visibility.Hidden;
                panValidation.Visibility = Visibility.Visible;
                MessageBox.Show(StringTable.hf(20326));
            }
            else
            {
                 MessageBox.Show("The Email is failed to regist.");
            }
        }

        private void btnValidate_Click(object sender, RoutedEventArgs e)
        {
            bool isActivated = _validator.IsActivated();
            if (isActivated == false)
            {
                MessageBox.Show("The ticket is not found.");
                return;
            }

            MessageBox.Show(StringTable.hf(18674));
            // This must be set before Close(), or OnClosing would cancel the close.
            _isClosed = true;
            ValidationKey = _validator.GetValidationKey();
            Close();
        }
    }
}
