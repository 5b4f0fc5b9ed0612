using System;
using System.Security.Cryptography;
using System.Text;

namespace Zenvodor.XQuestARPG1.Common.Storage
{
    /// <summary>
    /// AES encryption of the files that must not be edited by hand (the purchased items record).
    /// The data is stored as the random IV (16 bytes) followed by the AES-256-CBC cipher text.
    /// </summary>
    public static class EncryptionHelper
    {
        // Storage key of this project (32 bytes: AES-256).
        private static readonly byte[] Key = Encoding.UTF8.GetBytes("XQuestARPG1-Zenvodor-LocalStore!");

        /// <summary>
        /// The AES block size. The IV is always 16 bytes, whatever the key size.
        /// </summary>
        private const int IvLength = 16;

        public static byte[] EncryptToBytes_Aes(string plainText)
        {
            using (Aes aes = Aes.Create())
            {
                // Changing Key makes every file written earlier unreadable. Its length must stay
                // 16, 24 or 32 bytes, or the assignment throws.
                aes.Key = Key;
                // A new random IV on each call, so the same text gives different bytes every time.
                aes.GenerateIV();
                // EncryptCbc pads with PKCS7 by default: 5 bytes of text become 16 bytes of
                // cipher, and 20 bytes become 32.
                byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), aes.IV);

                // Layout is the IV, then the cipher; 20 bytes of text are stored as 16 + 32 = 48
                // bytes.
                byte[] result = new byte[IvLength + cipher.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, IvLength);
                Buffer.BlockCopy(cipher, 0, result, IvLength, cipher.Length);
                return result;
            }
        }

        public static string DecryptFromBytes_AesToString(byte[] cipherData)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                // The first 16 bytes are the IV, and data shorter than that throws here. A
                // different key or altered bytes may fail the padding check with a
                // CryptographicException, or may decode to wrong text.
                byte[] plain = aes.DecryptCbc(cipherData.AsSpan(IvLength), cipherData.AsSpan(0, IvLength));
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
