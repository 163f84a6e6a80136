/*
 * Converts between UTF-8 text and Base64 ciphertext using AES-128 (Rijndael with a 128-bit block)
 * in CBC mode with PKCS7 padding. Encrypt and Decrypt each take the key and IV as Base64 strings,
 * decode them, and cut them to 16 bytes with GetValideByte before building a fresh cipher. No
 * state is shared between calls, but Decrypt must be given the same key and IV strings that
 * Encrypt used. EncryptStringToBytes and DecryptStringFromBytes work on raw byte arrays instead,
 * taking the key size from the key's length and keeping the cipher's default mode and padding.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace miretor
{
    public class EncryptUtil
    {
        //解密  
        public static string Decrypt(String encString,String key,String iv)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.KeySize = 128;  //AES支持三种长度的密钥:128、192、256位  
            rijndaelCipher.BlockSize = 128;

            // Each decoded value must hold at least 16 bytes, and a longer one is cut to its first
            // 16; a 32-byte decoded key still gives AES-128 using only its first half.
            rijndaelCipher.Key = GetValideByte(Convert.FromBase64String(key), 16);
            rijndaelCipher.IV = GetValideByte(Convert.FromBase64String(iv), 16);

            ICryptoTransform transform = rijndaelCipher.CreateDecryptor(rijndaelCipher.Key, rijndaelCipher.IV);
            byte[] encBytes = Convert.FromBase64String(encString);
            // The plaintext is never longer than the ciphertext, so a buffer of the ciphertext's
            // length is enough. For a 20-byte UTF-8 message the ciphertext is 32 bytes, so 12 zero
            // bytes stay after the text once the padding is removed.
            byte[] dec = new byte[encBytes.Length];
            MemoryStream memStream = new MemoryStream(encBytes);
            CryptoStream cryStream = new CryptoStream(memStream, transform, CryptoStreamMode.Read);
            //获得解密后的明文  
            cryStream.Read(dec, 0, dec.Length);
            cryStream.Dispose();
            memStream.Dispose();
            // TrimEnd strips those leftover zero bytes, and with them any NUL characters the
            // plaintext itself ended with.
            return Encoding.UTF8.GetString(dec).TrimEnd('\0');
        }

        //加密一个字符串  
        public static string Encrypt(string rawString,string key,string iv)
        {
            RijndaelManaged rijndaelCipher = new RijndaelManaged();
            rijndaelCipher.Padding = PaddingMode.PKCS7;
            rijndaelCipher.Mode = CipherMode.CBC;
            rijndaelCipher.KeySize = 128;
            rijndaelCipher.BlockSize = 128;

            rijndaelCipher.Key = GetValideByte(Convert.FromBase64String(key), 16);
            rijndaelCipher.IV = GetValideByte(Convert.FromBase64String(iv), 16);
          
            ICryptoTransform transform = rijndaelCipher.CreateEncryptor(rijndaelCipher.Key, rijndaelCipher.IV);
            byte[] encrypted;
            using (var msEncrypt = new MemoryStream())
            {
                using (var csEncrypt = new CryptoStream(msEncrypt, transform, CryptoStreamMode.Write))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(rawString);
                    csEncrypt.Write(bytes, 0, bytes.Length);
                    // FlushFinalBlock writes the last PKCS7-padded block and must come before
                    // ToArray. The output is the UTF-8 length rounded up to the next multiple of
                    // 16, with a whole block added when it is already a multiple: 16 bytes in
                    // gives 32 bytes, or 44 Base64 characters.
                    csEncrypt.FlushFinalBlock();
                    encrypted = msEncrypt.ToArray();
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// A null or empty text, key or IV is rejected with ArgumentNullException. Unlike Encrypt,
        /// the key bytes are used as given, so a 16, 24 or 32-byte key selects AES-128, 192 or 256.
        /// </summary>
        private static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;
                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);
                // Create the streams used for encryption.
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))

                        {

                            //Write all data to the stream.
                            swEncrypt.Write(plainText);
                        }
                        // The array is read only after the StreamWriter is disposed, because that
                        // flushes the text and closes the CryptoStream, which writes the final
                        // padded block. ToArray still works on the now closed MemoryStream.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }
            // Return the encrypted bytes from the memory stream.
            return encrypted;
        }

        /// <summary>
        /// Undoes EncryptStringToBytes when given the same key and IV, with the same argument
        /// checks and the cipher's default CBC mode and PKCS7 padding.
        /// </summary>
        private static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;

                // Create a decrytor to perform the stream transform.
                ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for decryption.
                using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    {

                        // StreamReader decodes UTF-8 by default, and ReadToEnd drains the
                        // CryptoStream, which strips the padding, so no zero trimming is needed
                        // here.
                        using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                        {
                            // Read the decrypted bytes from the decrypting stream
                            // and place them in a string.
                            plaintext = srDecrypt.ReadToEnd();
                        }
                    }
                }
            }
            return plaintext;
        }

        /// <summary>
        /// Returns the array itself when it already has len bytes, and otherwise a new array
        /// holding its first len bytes. A source shorter than len makes Array.Copy throw
        /// ArgumentException.
        /// </summary>
        private static byte[] GetValideByte(byte[] source, int len)
        {
            if (source.Length == len)
            {
                return source;
            }
            byte[] result = new byte[len];
            Array.Copy(source, result, len);
            return result;
        }
    }
}
