/*
 * Backs a bug-report form. Its values are seeded from a BugReportSetting, edited through bound
 * properties, and sent as one SMTP mail together with any attached files. Submit runs Validations
 * first, then SendMail, then Setting, which copies the sender address, company, name and contact
 * back into the setting; it then sets BugDialogResult to true, while Cancel sets it to false.
 * Attachments are chosen with a WinForms file dialog and kept in AttachedFileList, whose Path
 * values SendMail reads when it builds the message. All user feedback, errors included, is shown
 * through WinForms message boxes.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Input;
using Seldevik.Windows.Mvvm;
using Seldevik.WPF.Properties;
using Attachment = System.Net.Mail.Attachment;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Seldevik.WPF.Windows.BugReport
{
    public class BugReportViewModel : ViewModelBase
    {
        #region Structures

        /// <summary>
        /// Backing field of BugReportSetting; the constructor reads Name straight from it, which
        /// works because the property setter has already assigned it.
        /// </summary>
        private BugReportSetting m_BugReportSetting;

        #endregion

        #region Constructors

        /// <summary>
        /// Seeds the editable properties from the given setting. MailTitle is not copied and stays
        /// null until something sets it, and AttachedFileList always starts as a new empty
        /// collection.
        /// </summary>
        public BugReportViewModel(BugReportSetting bugReportSetting)
        {
            BugReportSetting = bugReportSetting;
            MailBody         = BugReportSetting.MailBody;
            MailSender2      = BugReportSetting.MailSender2;
            Name             = m_BugReportSetting.Name;
            MailSenderPassword = BugReportSetting.MailSenderPassword;
            Contact            = BugReportSetting.Contact;
            MailReceiver       = BugReportSetting.MailReceiver;
            AttachedFileList   = new ObservableCollection<AttachedFile>();
            MailSender1        = BugReportSetting.MailSender1;
            CompanyName        = BugReportSetting.CompanyName;
        }

        public BugReportSetting BugReportSetting
        {
            get => m_BugReportSetting;
            set
            {
                if (m_BugReportSetting != value)
                {
                    m_BugReportSetting = value;
                    RaisePropertyChanged(nameof(BugReportSetting));
                }
            }
        }

        #endregion

        #region Private members

        private string m_MailReceiver;

        private string m_MailSender1;

        private string m_MailSender2;

        private string m_CompanyName;

        private string m_Name;

        private string m_Contact;

        private string m_MailSenderPassword;

        private string m_MailTitle;

        private string m_MailBody;

        private bool? m_BugDialogResult;

        private AttachedFile m_SelectedAttachedFile;

        private ICommand m_SubmitCommand;

        private ICommand m_CancelCommand;

        private ICommand m_AddCommand;

        private ICommand m_RemoveCommand;

        #endregion

        #region Properties

        /// <summary>
        /// Like every property below, this raises PropertyChanged only when the value actually
        /// changes, so assigning the same string again notifies nothing.
        /// </summary>
        public string MailReceiver
        {
            get => m_MailReceiver;
            set
            {
                if (m_MailReceiver != value)
                {
                    m_MailReceiver = value;
                    RaisePropertyChanged(nameof(MailReceiver));
                }
            }
        }

        /// <summary>
        /// Used by SendMail both as the mail's From address and as the SMTP login user.
        /// </summary>
        public string MailSender1
        {
            get => m_MailSender1;
            set
            {
                if (m_MailSender1 != value)
                {
                    m_MailSender1 = value;
                    RaisePropertyChanged(nameof(MailSender1));
                }
            }
        }

        /// <summary>
        /// The reporter's own address; Validations checks it and SendMail puts it only into the
        /// body text, never into a header.
        /// </summary>
        public string MailSender2
        {
            get => m_MailSender2;
            set
            {
                if (m_MailSender2 != value)
                {
                    m_MailSender2 = value;
                    RaisePropertyChanged(nameof(MailSender2));
                }
            }
        }

        public string CompanyName
        {
            get => m_CompanyName;
            set
            {
                if (m_CompanyName != value)
                {
                    m_CompanyName = value;
                    RaisePropertyChanged(nameof(CompanyName));
                }
            }
        }

        public string Name
        {
            get => m_Name;
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    RaisePropertyChanged(nameof(Name));
                }
            }
        }

        public string Contact
        {
            get => m_Contact;
            set
            {
                if (m_Contact != value)
                {
                    m_Contact = value;
                    RaisePropertyChanged(nameof(Contact));
                }
            }
        }

        /// <summary>
        /// Paired with MailSender1 as the SMTP credential in SendMail.
        /// </summary>
        public string MailSenderPassword
        {
            get => m_MailSenderPassword;
            set
            {
                if (m_MailSenderPassword != value)
                {
                    m_MailSenderPassword = value;
                    RaisePropertyChanged(nameof(MailSenderPassword));
                }
            }
        }

        public string MailTitle
        {
            get => m_MailTitle;
            set
            {
                if (m_MailTitle != value)
                {
                    m_MailTitle = value;
                    RaisePropertyChanged(nameof(MailTitle));
                }
            }
        }

        public string MailBody
        {
            get => m_MailBody;
            set
            {
                if (m_MailBody != value)
                {
                    m_MailBody = value;
                    RaisePropertyChanged(nameof(MailBody));
                }
            }
        }

        /// <summary>
        /// Null until Submit passes validation (true) or Cancel runs (false).
        /// </summary>
        public bool? BugDialogResult
        {
            get => m_BugDialogResult;
            set
            {
                if (m_BugDialogResult != value)
                {
                    m_BugDialogResult = value;
                    RaisePropertyChanged(nameof(BugDialogResult));
                }
            }
        }

        /// <summary>
        /// SendMail enumerates this field directly rather than going through the property.
        /// </summary>
        public ObservableCollection<AttachedFile> attachedFileList;

        public ObservableCollection<AttachedFile> AttachedFileList
        {
            get => attachedFileList;
            set
            {
                if (attachedFileList != value)
                {
                    attachedFileList = value;
                    RaisePropertyChanged(nameof(AttachedFileList));
                }
            }
        }

        public AttachedFile SelectedAttachedFile
        {
            get => m_SelectedAttachedFile;
            set
            {
                if (m_SelectedAttachedFile != value)
                {
                    m_SelectedAttachedFile = value;
                    RaisePropertyChanged(nameof(SelectedAttachedFile));
                }
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Created lazily on first access, so every binding gets the same instance; it can always
        /// execute, so Submit does the checking itself.
        /// </summary>
        public ICommand SubmitCommand =>
            m_SubmitCommand ??= new DelegateCommand(Submit, () => true);

        /// <summary>
        /// Validations shows its own message and returns false on the first problem, which skips
        /// sending. SendMail catches SmtpException itself, so a failed send still reaches Setting
        /// and sets the result to true; other exceptions from SendMail propagate and skip both.
        /// </summary>
        public void Submit()
        {
            if (Validations())
            {
                SendMail();
                Setting();
                BugDialogResult = true;
            }
        }

        public ICommand CancelCommand =>
            m_CancelCommand ??= new DelegateCommand(() => BugDialogResult = false);


        public ICommand AddCommand =>
            m_AddCommand ??= new DelegateCommand(AttachedAdd, () => true);

        public void AttachedAdd()
        {
            AttachedFileAdd();
        }

        /// <summary>
        /// Does nothing when the list is empty or nothing is selected; otherwise it asks for
        /// confirmation with OK/Cancel and removes the item only on OK.
        /// </summary>
        public ICommand RemoveCommand =>
            m_RemoveCommand ??= new DelegateCommand(() =>
            {
                if (AttachedFileList.Count > 0)
                {
                    AttachedFile selectedItem = SelectedAttachedFile;

                    if (selectedItem != null)
                    {
                        DialogResult result =
                            MessageBox.Show(Seldevik.WPF.Properties.Resources.RemoveAttachment,
                                            string.Empty,
                                            MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Question);

                        if (result == DialogResult.OK)
                        {
                            // Remove matches by reference because AttachedFile does not override
                            // Equals, so only this entry goes even if the same file was added
                            // twice.
                            AttachedFileList.Remove(SelectedAttachedFile);

                            MessageBox.Show(Seldevik.WPF.Properties.Resources.Removed);
                        }
                    }
                }
            });

        #endregion


        /// <summary>
        /// Checks fields in a fixed order: sender present, sender format, company, name, contact.
        /// Only the first failing check shows a message, and it returns true only when all of them
        /// pass.
        /// </summary>
        public bool Validations()
        {
            if (string.IsNullOrWhiteSpace(MailSender2))
            {
                DialogResult result =
                    MessageBox.Show(Seldevik.WPF.Properties.Resources.MissingBugReport_From,
                                    string.Empty,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);

                return false;
            }
            else
            {
                // Accepts one or more runs of letters, digits and the listed symbols, each
                // optionally followed by one dot, on both sides of a single @. For example,
                // "a.b@c" and "a@b." pass, while "a..b@c", "@c" and anything containing spaces
                // fail.
                bool isMail =
                    Regex
                        .IsMatch(MailSender2,
                                 "\\A(?:[a-zA-Z0-9!#$%&'*+\\-/=?^_`{|}~]+\\.?)+@(?:[a-zA-Z0-9!#$%&'*+\\-/=?^_`{|}~]+\\.?)+\\z");

                if (isMail == false)
                {
                    MessageBox.Show(Seldevik.WPF.Properties.Resources.MissingBugReport_EmailValidation,
                                    string.Empty,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);

                    return false;
                }
                else if (string.IsNullOrWhiteSpace(CompanyName))
                {
                    MessageBox.Show(Seldevik.WPF.Properties.Resources.MissingBugReport_Company,
                                    string.Empty,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);

                    return false;
                }
                else if (string.IsNullOrWhiteSpace(Name))
                {
                    MessageBox.Show(Seldevik.WPF.Properties.Resources.MissingBugReport_Name,
                                    string.Empty,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);

                    return false;
                }
                else if (string.IsNullOrWhiteSpace(Contact))
                {
                    MessageBox.Show(Seldevik.WPF.Properties.Resources.MissingBugReport_Contact,
                                    string.Empty,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);

                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Writes back only the four fields the reporter fills in; the receiver, first sender,
        /// password and body are left untouched.
        /// </summary>
        public void Setting()
        {
            BugReportSetting.MailSender2 = MailSender2;
            BugReportSetting.CompanyName = CompanyName;
            BugReportSetting.Contact     = Contact;
            BugReportSetting.Name        = Name;

            return;
        }

        /// <summary>
        /// Builds the body from the form fields, authenticates as MailSender1 and sends to
        /// MailReceiver. Feedback for success or an SMTP failure goes to a message box instead of
        /// the caller.
        /// </summary>
        public void SendMail()
        {
            var mail = new MailMessage();

            // Each part ends with the honorific suffix and a newline, except MailBody, which is
            // inserted as is. Text after the body therefore starts on the body's last line unless
            // the body ends with a newline.
            string SendMailText = Resources.MailTitle + CompanyName + "様\n";
            SendMailText += Resources.Mail_Concatenation + Name + "様\n";
            SendMailText += MailBody;
            SendMailText += Resources.From_Concatenation + Contact + "様\n";
            SendMailText += Resources.Mail_Concatenation + MailSender2 + "様\n";

            // Port 587 with EnableSsl makes SmtpClient upgrade the connection with STARTTLS before
            // it sends the credentials.
            var smtp = new SmtpClient("smtp.lolipop.jp", 587);

            mail.From = new MailAddress(MailSender1);
            // Address parsing happens here and in the From line above, before the try block, so a
            // malformed address throws rather than reaching the SmtpException handler.
            mail.To.Add(MailReceiver);

            mail.Subject = MailTitle;
            mail.Body    = SendMailText;

            smtp.Credentials = new NetworkCredential(MailSender1, MailSenderPassword);
            smtp.EnableSsl   = true;

            //添付ファイル
            foreach (var attach in attachedFileList)
            {
                // Each Attachment opens the file at the stored Path, so a file removed since it
                // was picked throws here, outside the try block.
                Attachment data = new Attachment(attach.Path);
                mail.Attachments.Add(data);
            }

            //送信
            try
            {
                smtp.Send(mail);
                MessageBox.Show(Seldevik.WPF.Properties.Resources.MessageSent);
            }
            catch (SmtpException e)
            {
                // The exception's text is shown and the method returns normally, so the caller
                // cannot tell that the send failed.
                MessageBox.Show(e.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }


        /// <summary>
        /// Adds one file per call; cancelling the dialog leaves the list unchanged. Extension keeps
        /// its leading dot, and FileName is the name without its folder.
        /// </summary>
        public void AttachedFileAdd()
        {
            var attachedFile = new AttachedFile();

            var openFileDialog = new OpenFileDialog();

            // Only files with these extensions are listed: pdf, docx, doc, xlsx, xls, png and
            // jpeg.
            openFileDialog.Filter = "Attached file |*.pdf;*.docx;*.doc;*.xlsx;*.xls;*.png;*.jpeg";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                attachedFile.Path = openFileDialog.FileName;

                var fileInformation = new FileInfo(openFileDialog.FileName);

                attachedFile.Extension = fileInformation.Extension;

                // Divides by 1000 twice, truncating after the first division, so the size is in
                // decimal megabytes with whole kilobytes. For example, 1,234,567 bytes becomes
                // 1234.567, truncated to 1234, then 1.234, shown as "1.234 MB".
                double value   = Math.Truncate(Convert.ToDouble(fileInformation.Length) / 1000) / 1000;

                attachedFile.Size = String.Format("{0:0.000} MB", value);

                attachedFile.FileName = openFileDialog.SafeFileName;

                AttachedFileList.Add(attachedFile);
            }
        }
    }

    /// <summary>
    /// Plain holder for one picked file. SendMail uses only Path; the other three strings are
    /// filled in once by AttachedFileAdd.
    /// </summary>
    public class AttachedFile
    {
        #region Motifs

        private string fileName;
        private string extension;
        private string path;
        private string size;

        #endregion

        #region Property

        public string FileName
        {
            get => fileName;
            set => fileName = value;
        }

        public string Extension
        {
            get => extension;
            set => extension = value;
        }

        public string Path
        {
            get => path;
            set => path = value;
        }

        public string Size
        {
            get => size;
            set => size = value;
        }

        #endregion
    }
}
