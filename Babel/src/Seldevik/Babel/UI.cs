namespace Seldevik.Babel
{
    /// <summary>
    /// File dialog filters. The FILE_TYPE entries are in the order MainViewModel.Save maps
    /// FilterIndex to a format: 1 DXF 2000, 2 DXF R13, 3 AMX.
    /// </summary>
    public static class UI
    {
        public const string FILE_TYPE = "DXF 2000 (*.dxf)|*.dxf|DXF R13 (*.dxf)|*.dxf|AMX DXF (*.dxf)|*.dxf";

        public const string FILE_TYPE_YUKA = "Yuka PAX (*.pax)|*.pax";
    }
}
