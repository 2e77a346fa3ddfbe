/*
 * Converts strings to and from Base64 ciphertext using TripleDES in ECB mode with PKCS7 padding.
 * The key is the MD5 hash of passPhrase encoded as UTF-8. Both methods read the field on every
 * call, so text decrypts only while the field holds the phrase it was encrypted under.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TuningLibrary.BL.Methods
{
    public static class EncryptionMethods
    {
        /// <summary>
        /// Public and mutable: assigning it changes the key for all later calls from any caller.
        /// </summary>
        public static string passPhrase = "PASSPHRASE_PLACEHOLDER";

        public static string EncryptString(string encryptionString)
        {
            byte[] byteArray;

            UTF8Encoding utf8Encoding = new UTF8Encoding();

            MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
            // MD5 yields 16 bytes, a key size TripleDES accepts.
            byte[] byteKey = mD5CryptoServiceProvider.ComputeHash(utf8Encoding.GetBytes(passPhrase));

            TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
            tripleDESCryptoServiceProvider.Key = byteKey;
            tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
            tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;

            byte[] inputArray = utf8Encoding.GetBytes(encryptionString);

            try
            {
                ICryptoTransform transform = tripleDESCryptoServiceProvider.CreateEncryptor();
                byteArray = transform.TransformFinalBlock(inputArray, 0, inputArray.Length);
            }
            finally
            {
                // Clear runs even when the transform throws. EncryptString has no catch, so errors
                // still reach the caller, including a null input failing at GetBytes before the
                // try.
                tripleDESCryptoServiceProvider.Clear();
                mD5CryptoServiceProvider.Clear();
            }

            return Convert.ToBase64String(byteArray);
        }

        public static string DecryptString(string encryptionString)
        {
            byte[] byteArray;

            UTF8Encoding utf8Encoding = new UTF8Encoding();

            MD5CryptoServiceProvider mD5CryptoServiceProvider = new MD5CryptoServiceProvider();
            byte[] byteKey = mD5CryptoServiceProvider.ComputeHash(utf8Encoding.GetBytes(passPhrase));

            TripleDESCryptoServiceProvider tripleDESCryptoServiceProvider = new TripleDESCryptoServiceProvider();
            tripleDESCryptoServiceProvider.Key = byteKey;
            tripleDESCryptoServiceProvider.Mode = CipherMode.ECB;
            tripleDESCryptoServiceProvider.Padding = PaddingMode.PKCS7;

            try
            {
                // Invalid Base64, a wrong key or bad padding all reach the outer catch and return
                // empty text, so that result looks the same as a successfully decrypted empty
                // string.
                byte[] inputArray = Convert.FromBase64String(encryptionString);
                try
                {
                    ICryptoTransform transform = tripleDESCryptoServiceProvider.CreateDecryptor();
                    byteArray = transform.TransformFinalBlock(inputArray, 0, inputArray.Length);
                }
                finally
                {
                    tripleDESCryptoServiceProvider.Clear();
                    mD5CryptoServiceProvider.Clear();
                }

                return utf8Encoding.GetString(byteArray);
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
