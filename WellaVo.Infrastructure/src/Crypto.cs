namespace WellaVo.Infrastructure
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Encrypts the secrets that the program stores in the database or sends to the web API
    /// (settings blobs, passwords). AES-256 with a key derived from the passphrase in the
    /// "Crypto.Passphrase" app setting ("WellaVo" when none is set); the text form is base64 of
    /// salt, IV and cipher text.
    /// </summary>
    public class Crypto
    {
        private const int SaltSize = 16;

        private readonly string passphrase;

        public Crypto()
        {
            this.passphrase = ConfigurationManager.AppSettings["Crypto.Passphrase"] ?? "WellaVo";
        }

        public string Encrypt(string text)
        {
            if (text == null)
            {
                return null;
            }

            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }

            using (var aes = this.CreateAes(salt))
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(salt, 0, salt.Length);
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var stream = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    stream.Write(bytes, 0, bytes.Length);
                }

                return Convert.ToBase64String(output.ToArray());
            }
        }

        public string Decrypt(string text)
        {
            if (text == null)
            {
                return null;
            }

            var data = Convert.FromBase64String(text);
            var salt = new byte[SaltSize];
            Array.Copy(data, salt, SaltSize);
            using (var aes = this.CreateAes(salt))
            {
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                var offset = SaltSize + iv.Length;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, offset, data.Length - offset));
                }
            }
        }

        private Aes CreateAes(byte[] salt)
        {
            var aes = Aes.Create();
            using (var key = new Rfc2898DeriveBytes(this.passphrase, salt, 10000))
            {
                aes.Key = key.GetBytes(32);
            }

            return aes;
        }
    }
}
