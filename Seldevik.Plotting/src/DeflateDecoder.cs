/*
 * Decompresses a Deflate-like bit stream. Decompress pulls bytes from a BlockReader in 81920-byte
 * chunks and writes them out until Read returns 0. BlockReader alternates between reading a block
 * header and decoding that block's data, taking bits least-significant first from BitReader. Every
 * output byte is also recorded in a SlidingWindow so that back-references can copy earlier output.
 * Block type 6 carries raw bytes, type 2 uses DeflateTables.FixedTables, and type 3 builds Huffman
 * tables from code lengths sent in the stream. A match longer than the caller's buffer is kept in
 * matchRemaining and matchDistance and finished on the next Read call.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder
{
    public static void Decompress(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        DeflateDecoder.BlockReader reader = new DeflateDecoder.BlockReader(input);
        int read;
        // Read returns 0 only for a zero count or once the last block is exhausted, so this loop
        // ends at end of data; input that runs out early instead throws from the bit reader.
        while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }
    }

    /// <summary>
    /// Stateful decoder whose Read may stop in the middle of a block or a match. The fields below
    /// carry that position between calls, so one instance must be read in sequence from one stream.
    /// </summary>
    public sealed class BlockReader
    {
        private DeflateDecoder.BitReader reader;

        private HuffmanTables tables;

        /// <summary>
        /// Set from each header's first bit; after that block is used up, ReadBlockHeader returns
        /// false and decoding finishes.
        /// </summary>
        private bool lastBlock;

        /// <summary>
        /// Raw bytes still to copy in the current type 6 block.
        /// </summary>
        private int storedRemaining;

        /// <summary>
        /// Bit positions taken from BitReader.Position: where the current header began, and how far
        /// into the current block reading has got.
        /// </summary>
        private long blockStart;

        private long blockEnd;

        private bool finished;

        /// <summary>
        /// Bytes of the current back-reference not yet copied; when this is nonzero, the next
        /// ReadBlockData resumes the copy before decoding new symbols.
        /// </summary>
        private int matchRemaining;

        /// <summary>
        /// True once symbol 256 has ended a Huffman block; stored blocks set it to true so the
        /// Huffman branch in ReadBlockData is skipped.
        /// </summary>
        private bool blockEnded;

        /// <summary>
        /// Holds the last 32769 output bytes; match distances must be below this size and no larger
        /// than the number of bytes written so far.
        /// </summary>
        private DeflateDecoder.SlidingWindow window = new DeflateDecoder.SlidingWindow(32769);

        /// <summary>
        /// -1 means no block is open, so Read must parse a header first.
        /// </summary>
        private int blockType = -1;

        private int matchDistance = -1;

        public BlockReader(Stream input)
        {
            this.reader = new DeflateDecoder.BitReader(input);
        }

        /// <summary>
        /// Fills buffer with up to count bytes, crossing block boundaries as needed; it returns
        /// fewer than count only when the last block has ended.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || this.finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only after the block flagged as last is done,
                // which ends all reading.
                while (this.blockType < 0 && !this.finished)
                {
                    this.finished = !this.ReadBlockHeader();
                }
                if (this.finished)
                {
                    break;
                }
                int read = this.ReadBlockData(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    // Zero bytes means the open block is used up (the stored count reached 0 or
                    // the end-of-block symbol was seen), so the next pass reads a new header.
                    this.blockType = -1;
                }
            }
            return total;
        }

        private bool ReadBlockHeader()
        {
            if (this.lastBlock)
            {
                return false;
            }
            this.blockStart = this.reader.Position;
            // The final-block bit is read before the 3-bit type; both come least-significant first
            // from the same bit stream.
            this.lastBlock = this.reader.ReadBits(1) > 0;
            this.blockType = this.reader.ReadBits(3);
            if (this.blockType == 6)
            {
                // Stored data starts on a byte boundary. After alignment the 16-bit read takes
                // exactly two whole bytes, which leaves the bit buffer empty so ReadBytes can read
                // the stream directly.
                this.reader.AlignToByte();
                // The stored length is the 16-bit field XORed with 32512; for example, a field
                // equal to 32512 gives an empty block.
                this.storedRemaining = this.reader.ReadBits(16) ^ 32512;
                this.tables = null;
                this.blockEnded = true;
            }
            else if (this.blockType == 2)
            {
                this.storedRemaining = 0;
                this.tables = DeflateTables.FixedTables;
                this.blockEnded = false;
            }
            else if (this.blockType == 3)
            {
                HuffmanCode[] literalCodes;
                HuffmanCode[] distanceCodes;
                this.ReadDynamicTables(this.reader, out literalCodes, out distanceCodes);
                this.storedRemaining = 0;
                this.tables = DeflateTables.CreateTables(literalCodes, distanceCodes);
                this.blockEnded = false;
            }
            // blockEnd marks where the block data begins, just after the header and any tables.
            this.blockEnd = this.reader.Position;
            return true;
        }

        /// <summary>
        /// Decodes at most count bytes of the open block into buffer and into the window, and
        /// returns how many were written; 0 means the block has nothing left.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (this.blockType == 6)
            {
                if (this.storedRemaining > 0)
                {
                    // Copies only what fits in the buffer; the rest stays in storedRemaining for
                    // the next call.
                    int length = Math.Min(count, this.storedRemaining);
                    this.reader.ReadBytes(buffer, offset, length);
                    this.window.Write(buffer, offset, length);
                    this.storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!this.blockEnded)
            {
                if (this.matchRemaining > 0)
                {
                    // Finishes a match left over from the previous call before any new symbol is
                    // read.
                    this.CopyMatch(buffer, ref offset, ref count);
                }
                while (count > 0)
                {
                    int symbol = DecodeSymbol(this.reader, this.tables.Literals);
                    // Symbol 256 ends the block; blockEnded stays true, so later calls return 0.
                    this.blockEnded = symbol == 256;
                    if (this.blockEnded)
                    {
                        break;
                    }
                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        this.window.WriteByte((byte)symbol);
                        count--;
                    }
                    else if (symbol <= 285)
                    {
                        // Symbols 257 to 285 are match lengths; the length's extra bits are read
                        // before the distance code.
                        int length = ReadLength(this.reader, symbol);
                        int distance = ReadDistance(this.reader, this.tables.Distances);
                        // Rejects a distance of 0, one not below the window size, and one reaching
                        // back before the first output byte.
                        if (distance <= 0 || distance >= this.window.Size || distance > this.window.TotalWritten)
                        {
                            throw new InvalidDataException();
                        }
                        this.matchDistance = distance;
                        this.matchRemaining = length;
                        this.CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }
            this.blockEnd = this.reader.Position;
            return offset - start;
        }

        /// <summary>
        /// Copies min(matchRemaining, count) match bytes. When a match is longer than its distance,
        /// source and output overlap, so the first distance bytes are fetched once and then
        /// repeated. For example, distance 2 over a window ending "ab" with length 5 writes ab,
        /// then ab, then a, giving "ababa".
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(this.matchRemaining, count);
            byte[] chunk = this.window.Copy(this.matchDistance, Math.Min(length, this.matchDistance));
            count -= length;
            this.matchRemaining -= length;
            while (length > chunk.Length)
            {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset += chunk.Length;
                length -= chunk.Length;
                // Each repetition also goes into the window, so TotalWritten and any later match
                // see it.
                this.window.Write(chunk, 0, chunk.Length);
            }
            Array.Copy(chunk, 0, buffer, offset, length);
            offset += length;
            this.window.Write(chunk, 0, length);
        }

        /// <summary>
        /// Decodes and discards count bytes in steps of up to 1024. Returns false if the data ends
        /// first, and true at once for a count of 0 or less.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards everything up to the end of the last block.
        /// </summary>
        public void Drain()
        {
            byte[] buffer = new byte[1024];
            while (this.Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks the tree one bit at a time, with 1 going to One and 0 to Zero. A missing child means
        /// the code is invalid.
        /// </summary>
        private static int DecodeSymbol(DeflateDecoder.BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
            }
            if (node == null)
            {
                throw new InvalidDataException();
            }
            return node.Symbol;
        }

        private static int ReadLength(DeflateDecoder.BitReader reader, int symbol)
        {
            // DeflateTables.GetLength supplies the symbol's base length and extra-bit count; the
            // extra bits are added to the base.
            int baseLength;
            int extraBits;
            DeflateTables.GetLength(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        private static int ReadDistance(DeflateDecoder.BitReader reader, HuffmanNode tree)
        {
            int code = DecodeSymbol(reader, tree);
            // Codes outside either distance table are rejected before either table is indexed.
            if (code < 0 || code >= DeflateTables.DistanceBase.Length || code >= DeflateTables.DistanceExtraBits.Length)
            {
                throw new InvalidDataException();
            }
            int baseDistance = DeflateTables.DistanceBase[code];
            int extraBits = DeflateTables.DistanceExtraBits[code];
            if (extraBits <= 0)
            {
                return baseDistance;
            }
            return baseDistance + reader.ReadBits(extraBits);
        }

        private void ReadDynamicTables(DeflateDecoder.BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
        {
            // Reads the header counts: 5 bits plus 257 literal/length lengths, 5 bits plus 1
            // distance lengths, and 4 bits plus 4 code-length lengths. For example, fields 29, 29
            // and 15 give 286, 30 and 19.
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = DeflateTables.CodeLengthOrder;
            int[] codeLengthLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                // Code-length lengths arrive in the permuted order from DeflateTables.CodeLengthOrder. Entries not sent
                // stay 0.
                codeLengthLengths[order[i]] = reader.ReadBits(3);
            }
            HuffmanNode codeLengthTree = DeflateTables.CreateTree(DeflateTables.CreateCodes(codeLengthLengths));
            // Lengths for both alphabets are read as one run, so a repeat code may cross from the
            // literal lengths into the distance lengths.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
            literalCodes = new HuffmanCode[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalCodes[i].Length = lengths[i];
            }
            DeflateTables.AssignCodes(literalCodes);
            distanceCodes = new HuffmanCode[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].Length = lengths[i + literalCount];
            }
            DeflateTables.AssignCodes(distanceCodes);
        }

        /// <summary>
        /// Decodes count code lengths: symbols 0 to 15 are lengths, 16 repeats the previous length
        /// 3 to 6 times, 17 writes 3 to 10 zeros and 18 writes 11 to 138 zeros.
        /// </summary>
        private static int[] ReadCodeLengths(DeflateDecoder.BitReader reader, HuffmanNode tree, int count)
        {
            int[] lengths = new int[count];
            int i = 0;
            while (i < count)
            {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = reader.ReadBits(2) + 3;
                    // Symbol 16 needs a previous length, and every run must fit within count.
                    if (i == 0 || i + repeat > count)
                    {
                        throw new InvalidDataException();
                    }
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    // One less, because the shared i++ below moves past the last filled entry.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int zeros = reader.ReadBits(3) + 3;
                    if (i + zeros > count)
                    {
                        throw new InvalidDataException();
                    }
                    // Zero runs only advance i, since a new int array already holds zeros.
                    i += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    if (i + zeros > count)
                    {
                        throw new InvalidDataException();
                    }
                    i += zeros - 1;
                }
                i++;
            }
            return lengths;
        }
    }

    /// <summary>
    /// Reads bits least-significant first: each new byte is placed above the bits already buffered,
    /// and ReadBits takes the lowest unused bits.
    /// </summary>
    private sealed class BitReader
    {
        private uint bitBuffer;

        private int bitsUsed;

        private int bitsAvailable;

        private Stream stream;

        /// <summary>
        /// Bits consumed so far, including bits skipped by AlignToByte and bytes read by ReadBytes.
        /// </summary>
        internal long Position;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        internal int ReadBits(int count)
        {
            this.Position += count;
            int missing = count - (this.bitsAvailable - this.bitsUsed);
            while (missing > 0)
            {
                // ReadByte returns -1 at end of stream, and the checked cast to uint then throws
                // OverflowException.
                this.bitBuffer |= checked((uint)this.stream.ReadByte()) << this.bitsAvailable;
                this.bitsAvailable += 8;
                missing -= 8;
            }
            // For example, with bitsUsed 3 and count 4, bits 3 to 6 of the buffer are returned.
            int result = (int)(this.bitBuffer >> this.bitsUsed) & ((1 << count) - 1);
            this.bitsUsed += count;
            if (this.bitsAvailable == this.bitsUsed)
            {
                this.bitsAvailable = this.bitsUsed = 0;
                this.bitBuffer = 0u;
                return result;
            }
            // Shifting out the consumed bits once at least a byte's worth is used keeps new bytes
            // low enough in the 32-bit buffer.
            if (this.bitsUsed >= 8)
            {
                this.bitBuffer >>= this.bitsUsed;
                this.bitsAvailable -= this.bitsUsed;
                this.bitsUsed = 0;
            }
            return result;
        }

        /// <summary>
        /// Discards the unread buffered bits and counts them in Position, so the next read starts
        /// at a fresh byte.
        /// </summary>
        internal void AlignToByte()
        {
            if (this.bitsAvailable != this.bitsUsed)
            {
                this.Position += this.bitsAvailable - this.bitsUsed;
            }
            this.bitsAvailable = this.bitsUsed = 0;
            this.bitBuffer = 0u;
        }

        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            // Calls Stream.Read until count bytes have arrived; the stream ending first is an error.
            while (count > 0)
            {
                int read = this.stream.Read(buffer, offset, count);
                if (read <= 0)
                {
                    throw new EndOfStreamException();
                }
                this.Position += read << 3;
                offset += read;
                count -= read;
            }
        }
    }

    /// <summary>
    /// Circular buffer of recent output: position is where the next byte goes, and TotalWritten
    /// counts every byte ever written.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] data;

        private int position;

        internal int Size;

        internal long TotalWritten;

        internal SlidingWindow(int size)
        {
            this.Size = size;
            this.data = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            this.data[this.position++] = value;
            if (this.position >= this.Size)
            {
                this.position = 0;
            }
            this.TotalWritten++;
        }

        internal void Write(byte[] source, int offset, int count)
        {
            this.TotalWritten += count;
            // A write at least as large as the window keeps only its last Size bytes.
            if (count >= this.Size)
            {
                Array.Copy(source, offset + count - this.Size, this.data, 0, this.Size);
                this.position = 0;
                return;
            }
            // Wrapping write: for example, Size 32769, position 32760 and count 20 put 9 bytes at
            // the end and 11 at the start, leaving position at 11.
            if (this.position + count > this.Size)
            {
                int head = this.Size - this.position;
                int wrapped = this.position + count - this.Size;
                Array.Copy(source, offset, this.data, this.position, head);
                Array.Copy(source, offset + head, this.data, 0, wrapped);
                this.position = wrapped;
                return;
            }
            Array.Copy(source, offset, this.data, this.position, count);
            this.position += count;
            if (this.position == this.Size)
            {
                this.position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes behind position; callers keep length at
        /// most distance.
        /// </summary>
        internal byte[] Copy(int distance, int length)
        {
            byte[] result = new byte[length];
            // The start lies before index 0, so it wraps to Size - tail. For example, position 10
            // and distance 15 give tail 5: 5 bytes come from the end of data and the rest from
            // index 0.
            if (this.position < distance)
            {
                int tail = distance - this.position;
                if (tail < length)
                {
                    Array.Copy(this.data, this.Size - tail, result, 0, tail);
                    Array.Copy(this.data, 0, result, tail, length - tail);
                }
                else
                {
                    Array.Copy(this.data, this.Size - tail, result, 0, length);
                }
            }
            else
            {
                Array.Copy(this.data, this.position - distance, result, 0, length);
            }
            return result;
        }
    }
}

/// <summary>
/// Code and bit length of one symbol; ReadDynamicTables fills Length from the stream before passing
/// the array to DeflateTables.AssignCodes.
/// </summary>
internal struct HuffmanCode
{
    public int Code;

    public int Length;
}
