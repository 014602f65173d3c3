using System;
using System.IO;
using System.Management;

namespace Seldevik.Diagnostics;

/// <summary>
/// A simple singleton class for gathering PC specifications.
/// </summary>
public class SystemInfo
{
	static SystemInfo()
	{
		// Every query below runs once, on first access to the type; a failure in any of them
		// surfaces as a type initializer exception.
		SystemInfo.Current = new SystemInfo();
	}


	/// <summary>
	/// Gets the current system information.
	/// </summary>
	public static SystemInfo Current { get; private set; }


	private SystemInfo()
	{
		GetCpuInfo();
		GetDriveStorageInfo();
		// Video queries WMI, the slowest step in this constructor.
		GetVideoInfo();
		GetOperatingSystemInfo();
	}


	private void GetCpuInfo()
	{
		// Null when the environment variable is not set.
		CPU = Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
	}


	private void GetOperatingSystemInfo()
	{
		Microsoft.VisualBasic.Devices.Computer computer = new Microsoft.VisualBasic.Devices.Computer();
		// This is currently free memory, not installed memory, so it differs from call to call of
		// the process.
		PhysicalMemory = (long)computer.Info.AvailablePhysicalMemory;
		OSFullName = computer.Info.OSFullName;
		CLRVersion = Environment.Version.ToString();
	}


	private void GetVideoInfo()
	{
		ManagementObjectSearcher memory = new ManagementObjectSearcher("Select * From Win32_VideoController");
		foreach (ManagementObject instance in memory.Get())
		{
			foreach (PropertyData property in instance.Properties)
			{
				if (property.Name == "AdapterRAM" && property.Value != null)
				{
					// With several adapters the last one enumerated wins; a null AdapterRAM value
					// is skipped.
					Video = property.Value.ToString();
				}
			}
		}
	}


	private void GetDriveStorageInfo()
	{
		// Free space is measured on the drive that holds the temp folder, as seen by the current
		// user's quotas.
		DriveInfo info = new DriveInfo(new DirectoryInfo(Path.GetTempPath()).Root.FullName);
		DriveFreeSpace = info.AvailableFreeSpace;
	}


	/// <summary>
	/// Gets the full name of the operating system.
	/// </summary>
	public string OSFullName { get; private set; }


	/// <summary>
	/// Gets the amount of available physical memory, in bytes.
	/// </summary>
	public long PhysicalMemory { get; private set; }


	/// <summary>
	/// Gets the version of the CLR.
	/// </summary>
	public string CLRVersion { get; private set; }


	/// <summary>
	/// Gets the CPU string from the environment.
	/// </summary>
	public string CPU { get; private set; }


	/// <summary>
	/// Gets the video RAM as a string.
	/// </summary>
	public string Video { get; private set; }


	/// <summary>
	/// Gets the drive free space.
	/// </summary>
	public long DriveFreeSpace { 
		get; 
		private set; }
}
