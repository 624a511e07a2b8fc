/*
 * Encrypts strings to Base64 and decrypts them back with TripleDES in ECB mode. Both methods take
 * the key from the MD5 hash of the same key field, and both encode the text as UTF-16, so only
 * output from Encrypt decrypts correctly.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GALTETRO.Encryption
{
    public class Encryption
    {

        /// <summary>
        /// Throws on failure. For example, a null value makes GetBytes throw, and the exception is
        /// rethrown unchanged.
        /// </summary>
        public string Encrypt(String value)
        {
            try
            {
                if (cryptMD5Hash == null)
                {
                    cryptMD5Hash = new MD5CryptoServiceProvider();
                }
                if (cryptDES3 == null)
                {
                    cryptDES3 = new TripleDESCryptoServiceProvider();
                }
                // MD5 yields 16 bytes, which TripleDES accepts as its key, so a key string of any
                // length gives a valid key.
                cryptDES3.Key = cryptMD5Hash.ComputeHash(ASCIIEncoding.ASCII.GetBytes(key));
                cryptDES3.Mode = CipherMode.ECB;
                ICryptoTransform cTransform = cryptDES3.CreateEncryptor();
                UnicodeEncoding ue = new UnicodeEncoding();
                byte[] buff = ue.GetBytes(value);
                // With default PKCS7 padding, "ab" becomes 4 UTF-16 bytes, padded to one 8-byte
                // block, which gives 12 Base64 characters.
                return Convert.ToBase64String(cTransform.TransformFinalBlock(buff, 0, buff.Length));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The fields are disposed and set to null after every call, so later calls rebuild
                // the providers through the null checks above.
                if (cryptDES3 != null)
                {
                    cryptDES3.Dispose();
                    cryptDES3 = null;
                }
                if (cryptMD5Hash != null)
                {
                    cryptMD5Hash.Dispose();
                    cryptMD5Hash = null;
                }
            }
        }

        public string Decrypt(String value)
        {
            TripleDESCryptoServiceProvider _DES3CryptoProvider = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider _MD5HashProvider = new MD5CryptoServiceProvider();
            try
            {
                if (_MD5HashProvider == null)
                {
                    _MD5HashProvider = new MD5CryptoServiceProvider();
                }
                if (_DES3CryptoProvider == null)
                {
                    _DES3CryptoProvider = new TripleDESCryptoServiceProvider();
                }
                _DES3CryptoProvider.Key = _MD5HashProvider.ComputeHash(ASCIIEncoding.ASCII.GetBytes(key));
                _DES3CryptoProvider.Mode = CipherMode.ECB;
                ICryptoTransform cTransform = _DES3CryptoProvider.CreateDecryptor();
                byte[] buff = Convert.FromBase64String(value);
                // Encoding.Unicode is UTF-16, which matches the UnicodeEncoding used in Encrypt.
                return ASCIIEncoding.Unicode.GetString(cTransform.TransformFinalBlock(buff, 0, buff.Length));
            }
            catch
            {
                // Invalid Base64 or bad padding returns an empty string, the same result as
                // decrypting an encrypted empty string.
                return string.Empty;
            }
            finally
            {
                if (_DES3CryptoProvider != null)
                {
                    _DES3CryptoProvider.Dispose();
                    _DES3CryptoProvider = null;
                }
                if (_MD5HashProvider != null)
                {
                    _MD5HashProvider.Dispose();
                    _MD5HashProvider = null;
                }
            }
        }

        #region private Variables
        /// <summary>
        /// Encrypt and Decrypt must use this same value to round-trip.
        /// </summary>
        private string key = "PLACEHOLDER_KEY";
        private TripleDESCryptoServiceProvider cryptDES3 = new TripleDESCryptoServiceProvider();
        private MD5CryptoServiceProvider cryptMD5Hash = new MD5CryptoServiceProvider();
        #endregion
    }
}
