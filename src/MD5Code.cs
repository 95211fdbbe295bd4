using System;
using System.Security.Cryptography;
using System.Text;

// reversible coding of saved records: the text XORed with the MD5 of a key, as Base64
public class MD5Code
{
    static readonly byte[] key = MD5.HashData(Encoding.UTF8.GetBytes("MD5Code"));

    static byte[] Xor(byte[] data)
    {
        for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
        return data;
    }

    public static string Encode(string text)
    {
        return Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(text)));
    }

    public static string Decode(string code)
    {
        return Encoding.UTF8.GetString(Xor(Convert.FromBase64String(code)));
    }
}
