/*
 * Gives the MD5 of the text's UTF-8 bytes as 32 lowercase hex digits.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class Hasher
{
    public static string Md5Sum(string text)
    {
        return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
    }
}
