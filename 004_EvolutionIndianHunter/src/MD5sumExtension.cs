/*
 * Hashes the UTF-8 bytes of a string with MD5 and returns the hash as lowercase hexadecimal text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class MD5sumExtension
{
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);
        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);
        // Convert the hash bytes to a string (base 16)
        string hashString = "";
        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte is padded to two digits; for example 0x0A gives "a", which becomes "0a",
            // so the 16 hash bytes give 32 characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }
}
