/*
 * Static string helpers: an MD5 hex digest, and DES encryption and decryption between text and
 * Base64. The DES key is the first eight characters of a key string, and the shared Keys array is
 * the IV. Both DES methods catch every exception and return their input unchanged, so a failure
 * returns the original string instead of throwing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;


public class EncryptManage
{
    /// <summary>
    /// 加密数据
    /// </summary>
    /// <param name="input">加密内容</param>
    /// <returns>MD5加密内容</returns>
    public static string Md5Encrypt(string input)
    {
        byte[] buffer;
        MD5 md = MD5.Create();
        // ASCII turns each non-ASCII character into '?', so inputs that differ only in such
        // characters give the same digest.
        buffer = Encoding.ASCII.GetBytes(input);
        buffer = md.ComputeHash(buffer);
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < buffer.Length; i++)
        {
            // Each of the 16 hash bytes becomes two lowercase hex digits, so the result is always
            // 32 characters.
            builder.Append(buffer[i].ToString("x2"));
        }
        return builder.ToString();
    }

    //DES加密
    public static byte[] Keys = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    /// <summary>
    /// 加密
    /// </summary>
    /// <param name="encryptString">加密明文</param>
    /// <param name="encryptKey">密匙</param>
    /// <returns>若加密失败，则返回加密明文</returns>
    public static string EncryptDES(string encryptString, string encryptKey)
    {
        // A key shorter than eight characters makes Substring throw, and eight characters that
        // encode to more than eight UTF-8 bytes are rejected as a DES key; both cases land in the
        // catch.
        try
        {
            //组合为8位字符串 
            byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
            // DecryptDES uses the same array as its IV, so both sides must see identical contents
            // for a round trip.
            byte[] rgbIV = Keys;
            byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream;
            cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            // The output is padded to whole 8-byte blocks; for example, 5 plaintext bytes become
            // one 8-byte block, which gives 12 Base64 characters.
            return Convert.ToBase64String(mStream.ToArray());
        }
        catch
        {
            return encryptString;
        }
    }
    /// <summary>
    /// 解密
    /// </summary>
    /// <param name="decryptString">解密密文</param>
    /// <param name="decryptKey">密匙</param>
    /// <returns>若解密失败，返回解密密文</returns>
    public static string DecryptDES(string decryptString, string decryptKey)
    {
        try
        {
            byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
            byte[] rgbIV = Keys;
            // Non-Base64 input throws FormatException here, and a wrong key usually fails on
            // padding at FlushFinalBlock; either way the ciphertext is returned unchanged.
            byte[] inputByteArray = Convert.FromBase64String(decryptString);
            DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
            MemoryStream mStream = new MemoryStream();
            CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
            cStream.Write(inputByteArray, 0, inputByteArray.Length);
            cStream.FlushFinalBlock();
            return Encoding.UTF8.GetString(mStream.ToArray());
        }
        catch
        {
            return decryptString;
        }
    }
}
