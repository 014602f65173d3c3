using System.IO;

namespace System.Windows
{
  /// <summary>An IDataObject module that contains functional extensions.</summary>
  public static class IDataObjectExtensions
  {
    /// <summary>Returns a boolean value which indicates whether an IDataObject instance contains data.</summary>
    /// <param name="data">An IDataObject instance.</param>
    public static bool IsEmpty(this IDataObject data)
    {
      // Throws on a null data object, because the extension call goes straight to GetFormats.
      return data.GetFormats().Length == 0;
    }

    /// <summary>Sets IDataObject's <see cref="P:System.Windows.DataObject.PreferredDropEffect" /> property.</summary>
    /// <param name="data">An IDataObject instance.</param>
    /// <param name="cut">A boolean value which indicates whether data should be copied or cut.</param>
    public static void SetPreferredDropEffect(this IDataObject data, bool cut = false)
    {
      MemoryStream memoryStream;
      // 2 requests a move (cut) and 1 a copy.
      byte[] buffer = new byte[1] { (byte) (cut ? 2 : 1) };
      memoryStream = new MemoryStream(buffer.Length);
      data.SetData("PreferredDropEffect", (object) memoryStream);
      memoryStream.Write(buffer, 0, buffer.Length);
    }

    /// <summary>Gets an IDataObject's file drop data as a string array.</summary>
    public static string[] GetFileDrop(this IDataObject data)
    {
      // Returns null when no file list is present. Throws if the stored data is not a string
      // array.
      return (string[]) data.GetData(DataFormats.FileDrop);
    }

    /// <summary>Sets a file path into an IDataObject's file drop format.</summary>
    public static void SetFileDrop(this IDataObject data, string path)
    {
      // Replaces any earlier file list with a single path.
      string[] dataSource = new string[1] {path};
      data.SetData(DataFormats.FileDrop, (object) dataSource);
    }
  }
}
