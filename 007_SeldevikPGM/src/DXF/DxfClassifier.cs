namespace Seldevik.PGM.DXF
{
	/// <summary>
	/// Has no members yet.
	/// </summary>
	public class DxfClassifier
	{
	}
}
