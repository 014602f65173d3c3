/*
 * Carries a requester's name, email and this machine's hardware id. Both constructors fill
 * MachineCode from HardwareInfo.GetHardwareId(). The backing fields are hidden from debugger
 * views.
 */
using System.Diagnostics;
namespace Seldevik.LicensingService.SoftLock
{
	public class ValidationTicket
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_firstName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_lastName;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_email;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_machineCode;

		public string FirstName
		{
			get
			{
				return m_firstName;
			}
			set
			{
				m_firstName = value;
			}
		}

		public string LastName
		{
			get
			{
				return m_lastName;
			}
			set
			{
				m_lastName = value;
			}
		}

		public string Email
		{
			get
			{
				return m_email;
			}
			set
			{
				m_email = value;
			}
		}

		public string MachineCode
		{
			get
			{
				return m_machineCode;
			}
			set
			{
				m_machineCode = value;
			}
		}

		public ValidationTicket()
		{
			MachineCode = HardwareInfo.GetHardwareId();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so MachineCode is set before the name and
		/// email.
		/// </summary>
		public ValidationTicket(string firstName, string lastName, string email)
			: this()
		{
			FirstName = firstName;
			LastName = lastName;
			Email = email;
		}
	}
}
