// The deflate format's tables (RFC 1951) that DeflateDecoder reads: the fixed Huffman codes,
// the order of the code-length code lengths, the length and distance base values with their extra
// bits, and the canonical code and decoding tree builders.
using System;
using System.IO;

/// <summary>
/// A node of a Huffman decoding tree: a leaf (IsLeaf) holds its Symbol, an inner node has the child
/// for bit 0 in Zero and for bit 1 in One.
/// </summary>
internal sealed class HuffmanNode
{
    public bool IsLeaf;

    public int Symbol;

    public HuffmanNode Zero;

    public HuffmanNode One;
}

/// <summary>
/// The decoding trees of one block: literal/length codes (Literals) and distance codes (Distances).
/// </summary>
internal sealed class HuffmanTables
{
    public HuffmanNode Literals;

    public HuffmanNode Distances;
}

internal static class DeflateTables
{
    /// <summary>
    /// The order in which the code-length code lengths are sent.
    /// </summary>
    public static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    /// <summary>
    /// Base distance of distance codes 0 to 29.
    /// </summary>
    public static readonly int[] DistanceBase =
    {
        1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769, 1025, 1537, 2049, 3073,
        4097, 6145, 8193, 12289, 16385, 24577
    };

    /// <summary>
    /// Extra bits of distance codes 0 to 29.
    /// </summary>
    public static readonly int[] DistanceExtraBits = { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13 };

    private static readonly int[] lengthBase =
    {
        3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
    };

    private static readonly int[] lengthExtra = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0 };

    /// <summary>
    /// The fixed tables: literals 0-143 have 8 bits, 144-255 9 bits, 256-279 7 bits, 280-287 8 bits;
    /// all distance codes have 5 bits.
    /// </summary>
    public static readonly HuffmanTables FixedTables = CreateFixedTables();

    private static HuffmanTables CreateFixedTables()
    {
        int[] literalLengths = new int[288];
        for (int i = 0; i < 288; i++)
        {
            literalLengths[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        }
        int[] distanceLengths = new int[30];
        for (int i = 0; i < distanceLengths.Length; i++)
        {
            distanceLengths[i] = 5;
        }
        return CreateTables(CreateCodes(literalLengths), CreateCodes(distanceLengths));
    }

    /// <summary>
    /// Base length and extra bits of length symbol 257 to 285.
    /// </summary>
    public static void GetLength(int symbol, out int baseLength, out int extraBits)
    {
        int index = symbol - 257;
        if (index < 0 || index >= lengthBase.Length)
        {
            throw new InvalidDataException();
        }
        baseLength = lengthBase[index];
        extraBits = lengthExtra[index];
    }

    /// <summary>
    /// Codes of the given lengths, with their canonical code values.
    /// </summary>
    public static HuffmanCode[] CreateCodes(int[] lengths)
    {
        HuffmanCode[] codes = new HuffmanCode[lengths.Length];
        for (int i = 0; i < lengths.Length; i++)
        {
            codes[i].Length = lengths[i];
        }
        AssignCodes(codes);
        return codes;
    }

    /// <summary>
    /// Gives each code of nonzero length its canonical value: shorter codes come first, and codes of
    /// one length are numbered in symbol order.
    /// </summary>
    public static void AssignCodes(HuffmanCode[] codes)
    {
        int maxLength = 0;
        foreach (HuffmanCode code in codes)
        {
            maxLength = Math.Max(maxLength, code.Length);
        }
        int[] lengthCount = new int[maxLength + 1];
        foreach (HuffmanCode code in codes)
        {
            lengthCount[code.Length]++;
        }
        lengthCount[0] = 0;
        int[] nextCode = new int[maxLength + 1];
        int value = 0;
        for (int bits = 1; bits <= maxLength; bits++)
        {
            value = (value + lengthCount[bits - 1]) << 1;
            nextCode[bits] = value;
        }
        for (int i = 0; i < codes.Length; i++)
        {
            if (codes[i].Length > 0)
            {
                codes[i].Code = nextCode[codes[i].Length]++;
            }
        }
    }

    /// <summary>
    /// The decoding tables of a block from its literal/length and distance codes.
    /// </summary>
    public static HuffmanTables CreateTables(HuffmanCode[] literalCodes, HuffmanCode[] distanceCodes)
    {
        return new HuffmanTables { Literals = CreateTree(literalCodes), Distances = CreateTree(distanceCodes) };
    }

    /// <summary>
    /// The decoding tree of the codes: each code's bits, most significant first, lead from the root
    /// to the leaf of its symbol. Codes that overlap are invalid.
    /// </summary>
    public static HuffmanNode CreateTree(HuffmanCode[] codes)
    {
        HuffmanNode root = new HuffmanNode();
        for (int symbol = 0; symbol < codes.Length; symbol++)
        {
            int length = codes[symbol].Length;
            if (length <= 0)
            {
                continue;
            }
            HuffmanNode node = root;
            for (int bit = length - 1; bit >= 0; bit--)
            {
                if (node.IsLeaf)
                {
                    throw new InvalidDataException();
                }
                if (((codes[symbol].Code >> bit) & 1) != 0)
                {
                    node = node.One ??= new HuffmanNode();
                }
                else
                {
                    node = node.Zero ??= new HuffmanNode();
                }
            }
            if (node.IsLeaf || node.Zero != null || node.One != null)
            {
                throw new InvalidDataException();
            }
            node.IsLeaf = true;
            node.Symbol = symbol;
        }
        return root;
    }
}
