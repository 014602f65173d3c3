/*
 * Holds the bug report settings as change-notifying properties so they can be bound to UI, and
 * moves a subset of them to and from XML. Load builds a fresh instance through
 * BugReportSettingReader and copies four values onto this one. Save hands this whole object to
 * BugReportSettingWriter, which persists those same four values. The sender 1, receiver, password
 * and body values are neither read nor written by these paths and keep whatever callers set in
 * memory.
 */
using Seldevik.ComponentModel;

namespace Seldevik.WPF.Windows.BugReport
{
    public class BugReportSetting : ObservableObject
    {
        private string _mailSender1;
        private string _mailSender2;
        private string _mailReceiver;
        private string _mailSender_password;
        private string _mailBody;
        private string _companyName;
        private string _name;
        private string _contact;
        

        /// <summary>
        /// バグ報告用の送信先メールアドレス1
        /// </summary>
        public string MailSender1
        {
            get => _mailSender1;

            set
            {
                // Each setter raises PropertyChanged only when the value actually differs, so
                // reassigning the same string, or null over null, produces no notification.
                if (_mailSender1 != value)
                {
                    _mailSender1 = value;
                    RaisePropertyChanged("MailSender1");
                }
            }
        }
        /// <summary>
        /// バグ報告用の送信先メールアドレス2
        /// </summary>
        public string MailSender2
        {
            get => _mailSender2;

            set
            {
                if (_mailSender2 != value)
                {
                    _mailSender2 = value;
                    RaisePropertyChanged("MailSender2");
                }
            }
        }
        /// <summary>
        /// バグ報告用の送信先メールアドレス
        /// </summary>
        public string MailReceiver
        {
            get => _mailReceiver;

            set
            {
                if (_mailReceiver != value)
                {
                    _mailReceiver = value;
                    RaisePropertyChanged("MailReceiver");
                }
            }
        }

        public string MailSenderPassword
        {
            get => _mailSender_password;

            set
            {
                if (_mailSender_password != value)
                {
                    _mailSender_password = value;
                    RaisePropertyChanged("MailSenderPassword");
                }
            }
        }

        /// <summary>
        /// バグ報告メールの本文
        /// </summary>
        public string MailBody
        {
            get => _mailBody;

            set
            {
                if (_mailBody != value)
                {
                    _mailBody = value;
                    RaisePropertyChanged("MailBody");
                }
            }
        }

        /// <summary>
        /// 依頼元の企業名
        /// </summary>
        public string CompanyName
        {
            get => _companyName;

            set
            {
                if (_companyName != value)
                {
                    _companyName = value;
                    RaisePropertyChanged("CompanyName");
                }
            }
        }

        /// <summary>
        /// 依頼元の担当者名
        /// </summary>
        public string Name
        {
            get => _name;

            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// 依頼元の担当者の連絡先
        /// </summary>
        public string Contact
        {
            get => _contact;

            set
            {
                if (_contact != value)
                {
                    _contact = value;
                    RaisePropertyChanged("Contact");
                }
            }
        }

        /// <summary>
        /// Copies the reader's values through the property setters, so bound views are notified for
        /// each field that differs. The reader asks for null as each value's default, and that null
        /// overwrites whatever was set here. Exceptions from the reader, such as a missing file,
        /// propagate to the caller.
        /// </summary>
        public void Load()
        {
            var data = new BugReportSettingReader().Load();

            CompanyName = data.CompanyName;
            MailSender2 = data.MailSender2;
            Name = data.Name;
            Contact = data.Contact;
        }

        /// <summary>
        /// Overwrites the dedicated bug report settings file next to the executable, so a later
        /// Load finds that file first instead of falling back to the general settings file.
        /// </summary>
        public void Save()
        {
            new BugReportSettingWriter().Save(this);
        }
    }
}
