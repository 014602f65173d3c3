/*
 * Decides whether the application may run, first from an encrypted key stored in the settings and
 * then by asking the evaluation service about this machine's hardware id. A stored key counts only
 * while its expiry date is ahead and its machine id matches this machine. With no record on the
 * service, the user is asked for a key. An expired record shows the expire dialog and throws
 * LicenseException. Any other failure falls back to the stored key and throws only if that key is
 * not valid.
 */
using System;
using System.Windows;
using Seldevik.Security.Cryptography;
using Seldevik.LicensingService;
using Seldevik.LicensingService.EvaluationServiceClient;
using Seldevik.LicensingService.SoftLock;

public static class LicenseGate
{
	public static void ResetLicenseSettings()
	{
		// Reset alone changes only the in-memory values; Save persists the cleared state.
		LicenseSettings.lv.Reset();
		LicenseSettings.lv.Save();
	}

	public static void CheckLicense()
	{
		try
		{
			if (IsValidationKeyValid())
			{
				return;
			}
		}
		catch
		{
			// Reached when reading or decrypting the stored key throws; after the message, the
			// remote check still runs.
			MessageBox.Show("You don't have the administrator right to re-activate Microsoft Visual Studio Tools for Microsoft Office System 3.0 Runtime. If you are the system administrator, please login with an administrator account. If not, please contact your system administrator. ");
		}
		try
		{
			bool flag = false;
			ValidatorForService validatorForService = new ValidatorForService(new ValidationTicket());
			string hardwareId = HardwareInfo.GetHardwareId();
			EvaluationInfo existInfo = Service1Client.Instance.GetExistInfo(hardwareId);
			string text;
			if (existInfo == null)
			{
				text = ShowValidationWindow();
				// A blank key from the dialog leaves flag false, so nothing is saved.
				flag = !string.IsNullOrWhiteSpace(text);
			}
			else
			{
				DateTime? expireDate = existInfo.ExpireDate;
				// A record with no ExpireDate yields DateTime.MinValue here and so counts as
				// expired.
				bool expired = DateTime.Compare(expireDate.GetValueOrDefault(), DateTime.Now) < 0;
				if (expired)
				{
					ExpireWindow expireWindow = new ExpireWindow();
					expireWindow.ShowDialog();
					MessageBox.Show("You cannot use this application anymore. Please contact your administrator to purchase a license key.");
					throw new LicenseException("Your license has expired.");
				}
				flag = true;
				text = validatorForService.GetValidationKey();
			}
			if (flag)
			{
				SaveValidationKey(text);
			}
		}
		catch (LicenseException ex)
		{
			// Rethrown so the general handler below does not turn an expiry into a fallback.
			throw ex;
		}
		catch (Exception)
		{
			if (IsValidationKeyValid())
			{
				MessageBox.Show("An error occurred while checking the license.");
				return;
			}
			MessageBox.Show("Your licensing component has been tampered with.");
			ExpireWindow expireWindow2 = new ExpireWindow();
			expireWindow2.ShowDialog();
			throw new LicenseException("Your licensing component has been tampered with.");
		}
	}

	private static string ShowValidationWindow()
	{
		ValidationWindow validationWindow = new ValidationWindow();
		_ = validationWindow.ShowDialog();
		return validationWindow.ValidationKey;
	}

	private static bool IsValidationKeyValid()
	{
		string text = DESEncrypt.Decrypt(LicenseSettings.lv.ValidationKey);
		if (!string.IsNullOrWhiteSpace(text))
		{
			string[] array = text.Split('\u0007');
			if (array != null && array.Length == 4)
			{
				DateTime dateTime = Convert.ToDateTime(array[1]);
				string text4 = array[3];
				string hardwareId = HardwareInfo.GetHardwareId();
				if (hardwareId == text4 && DateTime.Compare(DateTime.Now, dateTime) < 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static void SaveValidationKey(string PC)
	{
		// Keeps a blank value from overwriting the stored key.
		if (string.IsNullOrWhiteSpace(PC))
		{
			return;
		}
		LicenseSettings.lv.ValidationKey = PC;
		LicenseSettings.lv.Save();
	}
}
