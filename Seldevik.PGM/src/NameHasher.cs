/// <summary>
/// Hashes a string by starting from one table constant, then for each character XORing it in and
/// multiplying by another constant; null gives 0.
/// </summary>
internal sealed class NameHasher
{
    internal static uint ComputeHash(string name)
    {
        uint hash = 0;
        int i = 0;
        if (name != null)
        {
            hash = (uint)ConstantTable.su(66);
            for (; i < name.Length; ++i)
            {
                hash = (name[i] ^ hash) * (uint)ConstantTable.su(67);
            }
        }
        return hash;
    }
}
