namespace Seldevik.AlphaMyu
{
    /// <summary>
    /// Alignment codes of MyuText.HOrigin and VOrigin (Left-0, Middle-1, Right-2 and Top-0,
    /// Middle-1, Bottom-2).
    /// </summary>
    public static class MyuTextInfo
    {
        public enum HOriginType { Left = 0, Center = 1, Right = 2 }

        public enum VOriginType { Top = 0, Center = 1, Bottom = 2 }
    }
}
