// Stand-in for the LZMAtools plugin (global namespace, as the scripts name it): real LZMA through
// SharpCompress's LzmaStream, in the standard .lzma ("LZMA alone") form: 5 property bytes, the
// uncompressed length as 8 bytes little-endian, then the compressed stream. Decompression also takes a
// length of all 0xFF bytes (unknown, stream ends with its end marker), as `xz --format=lzma` writes.
// Null in gives null out; data that is not LZMA throws InvalidDataException.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMAtools
{
    const int HeaderSize = 13;

    public static byte[] CompressByteArrayToLZMAByteArray(byte[] inByteArray)
    {
        if (inByteArray == null) return null;
        var packed = new MemoryStream();
        byte[] properties;
        using (var encoder = new LzmaStream(new LzmaEncoderProperties(), false, packed))
        {
            encoder.Write(inByteArray, 0, inByteArray.Length);
            properties = encoder.Properties;
        }
        byte[] body = packed.ToArray();
        var result = new byte[HeaderSize + body.Length];
        Array.Copy(properties, 0, result, 0, 5);
        BitConverter.TryWriteBytes(new Span<byte>(result, 5, 8), (long)inByteArray.Length);
        if (!BitConverter.IsLittleEndian) Array.Reverse(result, 5, 8);
        Array.Copy(body, 0, result, HeaderSize, body.Length);
        return result;
    }

    public static byte[] DecompressLZMAByteArrayToByteArray(byte[] inByteArray)
    {
        if (inByteArray == null) return null;
        if (inByteArray.Length < HeaderSize) throw new InvalidDataException("LZMA data too short for its header.");
        var properties = new byte[5];
        Array.Copy(inByteArray, properties, 5);
        var lengthBytes = new byte[8];
        Array.Copy(inByteArray, 5, lengthBytes, 0, 8);
        if (!BitConverter.IsLittleEndian) Array.Reverse(lengthBytes);
        long length = BitConverter.ToInt64(lengthBytes, 0); // -1: unknown, up to the end marker
        if (length < -1 || length > int.MaxValue) throw new InvalidDataException("LZMA header holds an impossible length.");
        if (length == 0) return new byte[0]; // the stream holds nothing (SharpCompress will not read it)

        try
        {
            var packed = new MemoryStream(inByteArray, HeaderSize, inByteArray.Length - HeaderSize, false);
            using (var decoder = new LzmaStream(properties, packed, inByteArray.Length - HeaderSize, length))
            {
                var output = new MemoryStream(length > 0 ? (int)length : 0);
                decoder.CopyTo(output);
                if (length >= 0 && output.Length != length)
                    throw new InvalidDataException("LZMA stream ended before its stated length.");
                return output.ToArray();
            }
        }
        catch (Exception e) when (!(e is InvalidDataException) && !(e is OutOfMemoryException))
        {
            throw new InvalidDataException("Not valid LZMA data: " + e.Message, e);
        }
    }
}
