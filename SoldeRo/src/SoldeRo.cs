/*
 * Decompresses a bit stream laid out much like DEFLATE, and declares the constants, enums and
 * interfaces that the rest of the program builds on. InflateTo drives an Inflater in 81920-byte
 * chunks until Read returns zero. The Inflater pulls bits through a BitReader, decodes block
 * headers and Huffman symbols, and records every output byte in a SlidingWindow so that
 * length/distance matches can copy earlier output. Block state lives in Inflater fields: the block
 * type, the pending match, the stored bytes left and the final-block flag. Because of this, one
 * Read can stop mid-match or mid-block and the next call resumes there. The TLS constants, status
 * and mode enums, HTTP verb strings and interfaces only declare names, values and signatures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Authentication;

/// <summary>
/// Named constants over SecurityProtocolType; being const, their values are compiled into each
/// place that uses them.
/// </summary>
internal static class SecurityProtocols
{
    public const SecurityProtocolType Tls12Protocol = SecurityProtocolType.Tls12;
    public const SecurityProtocolType Tls11Protocol = SecurityProtocolType.Tls11;
    public const SecurityProtocolType SystemDefaultProtocol = SecurityProtocolType.SystemDefault;
}
/// <summary>
/// Named SslProtocols constants; as const fields, their values are compiled into each place that
/// uses them.
/// </summary>
internal static class TlsVersions
{
    
    // Fields
    public const SslProtocols Tls12Version = SslProtocols.Tls12;

    
    public const SslProtocols Tls11Version = SslProtocols.Tls11;
}

internal sealed class InflateHelper
{
    /// <summary>
    /// Decompresses all of source into destination, stopping at the first Read that returns zero or
    /// less. A new Inflater is made per call, so no window or block state carries over between
    /// calls.
    /// </summary>
    public static void InflateTo(Stream source, Stream destination)
    {
        // The buffer is reused on every pass, and only the first read bytes of it are written out
        // each time.
        byte[] buffer = new byte[81920];
        Inflater inflater = new Inflater(source);
        while (true)
        {
            int read = inflater.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            destination.Write(buffer, 0, read);
        }
    }

    /// <summary>
    /// Pull-style decoder: each Read fills as much of the caller's buffer as it can. Its fields
    /// keep enough state to resume in the next call, including a match whose length ran past the
    /// end of the buffer.
    /// </summary>
    public sealed class Inflater
    {
        
        // Methods
        public Inflater(Stream source)
        {
            this.reader = new BitReader(source);
        }

        /// <summary>
        /// Fetches a new block header whenever blockType is negative, then lets ReadBlockData fill
        /// the rest of the buffer. A return below count means the stream ended; after that,
        /// finished stays true and every call returns 0.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 | this.finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                while (this.blockType < 0 && !this.finished)
                {
                    // ReadBlockHeader returns false only when the previous header was marked
                    // final, so the stream ends once that block is drained.
                    this.finished = !ReadBlockHeader();
                }
                if (this.finished)
                {
                    break;
                }
                int num = ReadBlockData(buffer, offset + total, count - total);
                if (num <= 0)
                {
                    // A block that yields no bytes is exhausted; resetting blockType makes the
                    // next pass of the loop read the next header.
                    this.blockType = -1;
                }
                else
                {
                    total += num;
                }
            }
            return total;
        }

        /// <summary>
        /// Reads a 1-bit final flag and a 4-bit block type, then sets up state for that type. Type
        /// 4 holds stored bytes, type 10 uses the prebuilt table set InflateTables.bzk, and type 14
        /// reads its own code lengths and builds tables with bzu. blockType keeps the raw 4-bit
        /// value for ReadBlockData to branch on.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (this.isFinalBlock)
            {
                return false;
            }
            this.blockStartPosition = this.reader.BitPosition;
            this.isFinalBlock = this.reader.ReadBits(1) > 0;
            this.blockType = this.reader.ReadBits(4);
            if (this.blockType == 4)
            {
                // AlignToByte empties the bit buffer, and the 16-bit read that follows takes
                // exactly two whole bytes. The buffer is therefore empty again when ReadRaw later
                // reads stored bytes straight from the stream.
                this.reader.AlignToByte();
                // The 16 bits are XORed with a fixed constant, and the result is the byte count
                // ReadBlockData copies for this stored block.
                this.storedRemaining = this.reader.ReadBits(16) ^ 5022;
                this.tables = null;
                // Setting endOfBlock keeps the Huffman branch of ReadBlockData from running for a
                // stored block.
                this.endOfBlock = true;
            }
            else if (this.blockType == 10)
            {
                this.storedRemaining = 0;
                this.tables = InflateTables.bzk;
                this.endOfBlock = false;
            }
            else if (this.blockType == 14)
            {
                HuffmanEntry[] literals;
                HuffmanEntry[] distances;
                ReadDynamicTables(this.reader, out literals, out distances);
                this.storedRemaining = 0;
                this.tables = InflateTables.bzu(literals, distances);
                this.endOfBlock = false;
            }
            this.blockEndPosition = this.reader.BitPosition;
            return true;
        }

        /// <summary>
        /// Returns how many bytes it wrote into buffer from offset; 0 tells Read the block is done.
        /// Stored blocks copy raw bytes until storedRemaining reaches 0. Coded blocks first finish
        /// any match left from the last call, then decode symbols until the buffer is full or
        /// symbol 256 ends the block. Every emitted byte also goes into the window so later matches
        /// can refer to it.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (this.blockType == 4)
            {
                if (this.storedRemaining > 0)
                {
                    int chunk = this.reader.ReadRaw(buffer, offset, Math.Min(count, this.storedRemaining));
                    this.window.WriteBytes(buffer, offset, chunk);
                    this.storedRemaining -= chunk;
                    count -= chunk;
                    offset += chunk;
                }
            }
            else if (!this.endOfBlock)
            {
                if (this.pendingLength > 0)
                {
                    CopyPendingMatch(buffer, ref offset, ref count);
                }
                if (count > 0)
                {
                    do
                    {
                        int symbol = DecodeSymbol(this.reader, this.tables.cav);
                        // Symbol 256 sets endOfBlock; this call still returns what it wrote, and
                        // the next call returns 0 because the Huffman branch is then skipped.
                        this.endOfBlock = symbol == 256;
                        if (this.endOfBlock)
                        {
                            break;
                        }
                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            this.window.WriteByte((byte)symbol);
                            count--;
                            continue;
                        }
                        // Symbols 257 to 285 start a match: the length comes from the symbol plus
                        // extra bits, then a distance symbol is decoded from the second tree. The
                        // match is kept as pending so that, if count runs out, the rest is copied
                        // on the next call.
                        if (symbol <= 285)
                        {
                            int length = DecodeLength(this.reader, symbol);
                            int distance = DecodeDistance(this.reader, this.tables.caw);
                            this.matchDistance = distance;
                            this.pendingLength = length;
                            CopyPendingMatch(buffer, ref offset, ref count);
                        }
                    }
                    while (count > 0);
                }
            }
            this.blockEndPosition = this.reader.BitPosition;
            return offset - start;
        }

        /// <summary>
        /// Copies up to count bytes of the pending match. The history slice is at most
        /// matchDistance long, so when the distance is shorter than the length the slice repeats.
        /// For example, with distance 2 over bytes "ab" and length 5, the loop writes "ab", "ab",
        /// then the tail writes "a", giving "ababa". pendingLength keeps whatever did not fit in
        /// count.
        /// </summary>
        private void CopyPendingMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(this.pendingLength, count);
            byte[] history = this.window.CopyFromHistory(this.matchDistance, Math.Min(length, this.matchDistance));
            count -= length;
            this.pendingLength -= length;
            while (length > history.Length)
            {
                Array.Copy(history, 0, buffer, offset, history.Length);
                offset += history.Length;
                length -= history.Length;
                this.window.WriteBytes(history, 0, history.Length);
            }
            Array.Copy(history, 0, buffer, offset, length);
            offset += length;
            this.window.WriteBytes(history, 0, length);
        }

        /// <summary>
        /// Discards up to count decompressed bytes in steps of at most 1024 and returns true only
        /// when all of them were consumed. It returns false if the stream ended first; a count of 0
        /// or less returns true without reading.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Reads and drops all remaining output until Read returns 0, which leaves the decoder
        /// finished.
        /// </summary>
        public void Flush()
        {
            byte[] buffer = new byte[1024];
            do
            {
            }
            while (Read(buffer, 0, 1024) > 0);
        }

        /// <summary>
        /// Walks the tree one bit per level, going to cau on 1 and cat on 0, until it reaches a
        /// node with car set, and returns that node's cas. Each symbol therefore costs one
        /// ReadBits(1) call per bit of its code.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.car)
            {
                node = reader.ReadBits(1) > 0 ? node.cau : node.cat;
            }
            return node.cas;
        }

        /// <summary>
        /// InflateTables.bzx maps the symbol to a base length and an extra-bit count. The extra
        /// bits, read as a plain number, are added to the base.
        /// </summary>
        private static int DecodeLength(BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            InflateTables.bzx(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        /// <summary>
        /// The distance symbol indexes bzo for the base distance and bzp for how many extra bits
        /// follow; those bits are added to the base.
        /// </summary>
        private static int DecodeDistance(BitReader reader, HuffmanNode root)
        {
            int symbol = DecodeSymbol(reader, root);
            int baseDistance = InflateTables.bzo[symbol];
            int extraBits = InflateTables.bzp[symbol];
            if (extraBits <= 0)
            {
                return baseDistance;
            }
            int extra = reader.ReadBits(extraBits);
            return baseDistance + extra;
        }

        /// <summary>
        /// The header fields give 257 to 288 literal/length codes, 1 to 32 distance codes and 4 to
        /// 19 code-length codes; for example, a 5-bit value of 29 gives 286 literal codes.
        /// Code-length lengths arrive as 3-bit values in the order listed by bzl, and unlisted
        /// entries stay 0. The tree built from them decodes one combined run of lengths, which is
        /// split into literals and distances, and bzt is applied to each array.
        /// </summary>
        private void ReadDynamicTables(BitReader reader, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = InflateTables.bzl;
            int[] codeLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }
            HuffmanNode root = InflateTables.bzv(InflateTables.bzs(codeLengths));
            int[] lengths = ReadCodeLengths(reader, root, literalCount + distanceCount);
            literals = new HuffmanEntry[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literals[i].caq = lengths[i];
            }
            InflateTables.bzt(literals);
            distances = new HuffmanEntry[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distances[i].caq = lengths[i + literalCount];
            }
            InflateTables.bzt(distances);
        }

        /// <summary>
        /// Decodes count lengths, where symbols 0 to 15 are lengths themselves and 16 repeats the
        /// previous length 3 to 6 times. Symbol 17 skips 3 to 10 entries and 18 skips 11 to 138;
        /// skipped entries stay 0 from when the array was created.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader reader, HuffmanNode root, int count)
        {
            int[] lengths = new int[count];
            for (int i = 0; i < count; i++)
            {
                int symbol = DecodeSymbol(reader, root);
                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = reader.ReadBits(2) + 3;
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    // i moves by repeat minus one because the for loop adds the last step: at i 10
                    // with repeat 4, entries 10 to 13 are set and the next symbol fills 14.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int zeros = reader.ReadBits(3) + 3;
                    i += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    i += zeros - 1;
                }
            }
            return lengths;
        }

        // Fields
        private BitReader reader;
        private int blockType = -1;
        private int matchDistance = -1;
        private HuffmanTables tables;
        private SlidingWindow window = new SlidingWindow(32769);
        private bool isFinalBlock;
        private int storedRemaining;
        private long blockStartPosition;
        private long blockEndPosition;
        private bool finished;
        private int pendingLength;
        private bool endOfBlock;
    }

    /// <summary>
    /// Serves bits least-significant first from a 32-bit buffer filled a byte at a time. bitCount
    /// is how many buffered bits are valid and bitOffset how many of them are used. BitPosition
    /// counts every bit consumed, including those dropped by AlignToByte and the bytes ReadRaw
    /// reads.
    /// </summary>
    private sealed class BitReader
    {
        
        // Methods
        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Loads whole bytes above the valid bits until count bits are there, takes count bits from
        /// bitOffset, then compacts. For example, with bitCount 8, bitOffset 5 and count 6, needed
        /// is 3, so one byte is added and bitCount becomes 16. The value is bits 5 to 10 and
        /// bitOffset becomes 11; since that is at least 8, the buffer shifts right 11, leaving
        /// bitCount 5 and bitOffset 0.
        /// </summary>
        internal int ReadBits(int count)
        {
            checked
            {
                this.BitPosition += count;

                int needed = count - (this.bitCount - this.bitOffset);
                while (needed > 0)
                {
                    this.bitBuffer |= (uint)this.stream.ReadByte() << this.bitCount;
                    this.bitCount += 8;
                    needed -= 8;
                }
                int value = unchecked((int)(this.bitBuffer >> this.bitOffset)) & ((1 << count) - 1);
                this.bitOffset += count;
                int result;
                // When every buffered bit is used, all counters reset to 0, which is the empty
                // state ReadRaw needs.
                if (this.bitCount == this.bitOffset)
                {
                    this.bitCount = (this.bitOffset = 0);
                    this.bitBuffer = 0u;
                    result = value;
                }
                else
                {
                    // Shifting out used bits once a byte or more has been consumed returns
                    // bitOffset to 0 and lowers bitCount, so later fills shift new bytes in at a
                    // smaller position.
                    if (this.bitOffset >= 8)
                    {
                        this.bitBuffer >>= this.bitOffset;
                        this.bitCount -= this.bitOffset;
                        this.bitOffset = 0;
                    }
                    result = value;
                }
                return result;
            }
        }

        /// <summary>
        /// Drops the unread bits in the buffer and counts them into BitPosition, so the next read
        /// starts on the next byte of the stream.
        /// </summary>
        internal void AlignToByte()
        {
            this.BitPosition += this.bitCount - this.bitOffset;
            this.bitCount = (this.bitOffset = 0);
            this.bitBuffer = 0u;
        }

        

        /// <summary>
        /// Reads straight from the stream and skips the bit buffer, so the buffer must be empty
        /// first. The stored-block header path makes sure of this. A stream may return fewer bytes
        /// than asked, so reading goes on until count or the end; the number read is returned.
        /// </summary>
        internal int ReadRaw(byte[] buffer, int offset, int count)
        {
            int num = 0, read;
            while (num < count && (read = this.stream.Read(buffer, offset + num, count - num)) > 0)
                num += read;
            // Each byte read adds 8 bits to the position.
            this.BitPosition += (long)(num << 3);
            return num;
        }

        // Fields
        private Stream stream;
        internal long BitPosition;
        private uint bitBuffer;
        private int bitOffset;
        private int bitCount;
    }

    /// <summary>
    /// Circular buffer of the last Size output bytes; position is where the next byte goes and
    /// wraps to 0 at Size. TotalWritten counts every byte ever written, with no bound at Size.
    /// </summary>
    private sealed class SlidingWindow
    {
        
        // Methods
        internal SlidingWindow(int size)
        {
            this.Size = size;
            this.buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            this.buffer[this.position++] = value;
            if (this.position >= this.Size)
            {
                this.position = 0;
            }
            checked
            {
                this.TotalWritten += 1L;
            }
        }

        /// <summary>
        /// When count is Size or more, only the last Size bytes are kept, stored from index 0. A
        /// smaller write that runs past the end is split: with Size 32769, position 32760 and count
        /// 20, 9 bytes go to the end, 11 go to the start, and position becomes 11.
        /// </summary>
        internal void WriteBytes(byte[] data, int offset, int count)
        {
            this.TotalWritten += count;

            if (count >= this.Size)
            {
                Array.Copy(data, offset + count - this.Size, this.buffer, 0, this.Size);
                this.position = 0;
            }
            else
            {
                if (this.position + count > this.Size)
                {
                    int firstPart = checked(this.Size - this.position);
                    int secondPart = checked(this.position + count) - this.Size;
                    Array.Copy(data, offset, this.buffer, this.position, firstPart);
                    Array.Copy(data, checked(offset + firstPart), this.buffer, 0, secondPart);
                    this.position = secondPart;
                }
                else
                {
                    Array.Copy(data, offset, this.buffer, this.position, count);
                    this.position += count;
                    if (this.position == this.Size)
                    {
                        this.position = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new array of the length bytes that start distance bytes before position; when
        /// position is too small, the start wraps to the end of the buffer. For example, position
        /// 5, distance 10 and length 8 give wrapped 5, so 5 bytes come from Size minus 5 and 3 from
        /// index 0. CopyPendingMatch passes a length no larger than the distance, so the slice
        /// stops at position.
        /// </summary>
        internal byte[] CopyFromHistory(int distance, int length)
        {
            byte[] result = new byte[length];
            if (this.position >= distance)
            {
                Array.Copy(this.buffer, this.position - distance, result, 0, length);
            }
            else
            {
                int wrapped = distance - this.position;
                if (wrapped >= length)
                {
                    Array.Copy(this.buffer, this.Size - wrapped, result, 0, length);
                }
                else
                {
                    Array.Copy(this.buffer, this.Size - wrapped, result, 0, wrapped);
                    Array.Copy(this.buffer, 0, result, wrapped, length - wrapped);
                }
            }
            return result;
        }

        // Fields
        private byte[] buffer;
        private int position;
        internal int Size;
        internal long TotalWritten;
    }
}
/// <summary>
/// Three-member contract: a name, a string computed from an input string, and a readiness test.
/// </summary>
internal interface IIdentifierSource
{
    
    // Methods
    string GetName();
    
    string GetValue(string input);

    

    bool IsReady();
}

/// <summary>
/// Explicit values 100 to 105, so casting an int in that range yields a named member.
/// </summary>
internal enum StatusCode
{
    Status100 = 100,
    Status101 = 101,
    Status102 = 102,
    Status103 = 103,
    Status104 = 104,
    Status105 = 105
}
/// <summary>
/// Each check returns a bool over one kind of machine data, and CheckAll takes every kind at once;
/// Identifier and Category are read-only.
/// </summary>
internal interface IEntitlementChecker
{
    // Properties
    string Identifier
    {
        get;
    }

    LicenseType2 Category
    {
        get;
    }

    bool CheckPolicy(ComputerSystem computerSystem);
    

    bool CheckFeatures(IEnumerable<NetworkAdapter> adapters);
    

    bool CheckLimits(IEnumerable<DiskVolume> volumes);
    

    bool CheckNames(IEnumerable<string> names);
    

    bool CheckAll(ComputerSystem computerSystem, OperatingSystem operatingSystem, IEnumerable<NetworkAdapter> adapters, IEnumerable<DiskVolume> volumes, IEnumerable<string> names, IEnumerable<ServiceInfo> services);
    

    bool CheckServices(IEnumerable<ServiceInfo> services);
    

    bool CheckPolicy(OperatingSystem operatingSystem);
}
/// <summary>
/// Value0 and Value1 take the implicit values 0 and 1, and the rest are explicit, so the values run
/// from 0 to 11 without gaps.
/// </summary>
internal enum LicenseType2
{
    Value0,
    Value1,
    Value2 = 2,
    Value3 = 3,
    Value4 = 4,
    Value5 = 5,
    Value6 = 6,
    Value7 = 7,
    Value8 = 8,
    Value9 = 9,
    Value10 = 10,
    Value11 = 11
}
/// <summary>
/// Methods that take LicenseData by ref may assign a new value to the caller's variable; the others
/// take it by value or work from a LicenseID.
/// </summary>
internal interface ILicenseManager
{
    // Properties
    SoldeRo.Configuration Configuration
    {
        get;
    }

    bool RecordOverage(ref SoldeRo.LicenseData licenseData, SoldeRo.OverageRequest request);
    

    bool UpdateLicense(ref SoldeRo.LicenseData licenseData, string value);
    

    void StoreLicense(SoldeRo.LicenseData licenseData);
    

    void SetDeviceVariables(SoldeRo.LicenseID licenseId, SoldeRo.Dto.DeviceVariableDto[] variables);
    

    SoldeRo.Dto.DeviceVariableDto[] GetDeviceVariables(ref SoldeRo.LicenseData licenseData);
    

    bool CheckFeature(SoldeRo.LicenseID licenseId, string feature);
    

    void RemoveLicense(SoldeRo.LicenseData licenseData);
    

    bool Validate(SoldeRo.LicenseID licenseId);
    

    SoldeRo.OfflineActivationData GetOfflineActivationData(SoldeRo.LicenseData licenseData);
    

    string ComputeSignature(string data, string key);
    

    bool VerifySignature(string data, string signature, string key);
    

    void StoreValue(string name, string value);
    

    /// <summary>
    /// details defaults to null, so callers may pass only three arguments.
    /// </summary>
    void WriteLog(string category, string source, string message, string details = null);
    

    void ResetLicense(SoldeRo.LicenseID licenseId);
    

    SoldeRo.Dto.LicenseFeatureDto GetFeature(SoldeRo.LicenseID licenseId, string feature, string value);
    

    void UpdateFeature(SoldeRo.LicenseID licenseId, string feature, string value);
    

    /// <summary>
    /// options and flag are optional and default to null and false.
    /// </summary>
    SoldeRo.InstallationFile CreateInstallationFile(ref SoldeRo.LicenseData licenseData, SoldeRo.IInstallationFileOptions options = null, bool flag = false);
}
/// <summary>
/// Members take the implicit values 0 to 3, and the default value of the type is Mode0.
/// </summary>
internal enum TransportKind
{
    Mode0,
    Mode1,
    Mode2,
    Mode3
}
/// <summary>
/// Choice0 is 0 and is the default value of the type; Choice1 is 1.
/// </summary>
internal enum AccessMode
{
    Choice0,
    Choice1
}
/// <summary>
/// Metadata maps names to Newtonsoft.Json JToken values and has a setter, so the whole dictionary
/// can be replaced.
/// </summary>
internal interface IMetadataHolder
{
    // Properties
    Dictionary<string, Newtonsoft.Json.Linq.JToken> Metadata
    {
        get;
        set;
    }
}
internal interface IErrorHandler
{
    
    // Methods
    void HandleError(SoldeRo.Dto.ErrorDto error);
    

    bool IsRetryable(HttpStatusCode statusCode);
}
/// <summary>
/// HTTP method strings; as const fields they are compiled into each place that uses them.
/// </summary>
internal static class HttpMethods
{
    public const string Post = "POST";
    public const string Put = "PUT";
    public const string Get = "GET";
    public const string Head = "HEAD";
}
