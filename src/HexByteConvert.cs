using System;

public static class HexByteConvert
{
    /// <summary>
    /// Two hex digits a byte, e.g. "0aff" gives {10, -1}.
    /// </summary>
    public static sbyte[] HexStringToByteArray(string hex)
    {
        sbyte[] bytes = new sbyte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (sbyte)Convert.ToByte(hex.Substring(i * 2, 2), 16);
        }
        return bytes;
    }

    /// <summary>
    /// The same bits as unsigned bytes.
    /// </summary>
    public static byte[] convert(sbyte[] signedBytes)
    {
        byte[] bytes = new byte[signedBytes.Length];
        Buffer.BlockCopy(signedBytes, 0, bytes, 0, signedBytes.Length);
        return bytes;
    }
}
