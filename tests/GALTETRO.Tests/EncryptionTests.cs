/*
 * Checks that Encryption turns text into different ciphertext and back again, and how it handles
 * null or malformed input: Encrypt throws, while Decrypt returns an empty string.
 */
using Xunit;

namespace GALTETRO.Tests
{
    // D2: what AndroidUserPreferences and the login path store encrypted comes back unchanged.
    public class EncryptionTests
    {
        [Fact]
        public void EncryptThenDecryptGivesTheTextBack()
        {
            var encryption = new GALTETRO.Encryption.Encryption();
            string cipher = encryption.Encrypt("Secret 42 ü");
            Assert.NotEqual("Secret 42 ü", cipher);
            // Decrypting with a second instance requires the key not to depend on the instance
            // that encrypted.
            Assert.Equal("Secret 42 ü", new GALTETRO.Encryption.Encryption().Decrypt(cipher));
        }

        [Fact]
        public void EncryptRefusesNullAndDecryptGivesEmptyStringForNullOrInvalidInput()
        {
            var encryption = new GALTETRO.Encryption.Encryption();
            Assert.Throws<System.ArgumentNullException>(() => encryption.Encrypt(null));
            // Malformed ciphertext yields an empty string instead of an exception.
            Assert.Equal(string.Empty, encryption.Decrypt("not base64!"));
            Assert.Equal(string.Empty, encryption.Decrypt(null));
        }
    }
}
