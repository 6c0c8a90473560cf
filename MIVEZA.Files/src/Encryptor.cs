using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MIVEZA.Files
{
    /// <summary>
    /// Encrypts a file in place with a password. An encrypted file starts with the marker, the length and
    /// the bytes of its password, the salt and IV, then the AES-encrypted content.
    /// </summary>
    public static class Encryptor
    {
        private static readonly byte[] Marker = Encoding.ASCII.GetBytes("MIVEZA.ENC1");

        public static bool IsEncrypted(string path)
        {
            if (!File.Exists(path)) return false;
            using (var stream = File.OpenRead(path))
            {
                var head = new byte[Marker.Length];
                return stream.Read(head, 0, head.Length) == head.Length && head.SequenceEqual(Marker);
            }
        }

        /// <summary>
        /// The password that the file was encrypted with; null when it is not encrypted.
        /// </summary>
        public static string GetFilePassword(string path)
        {
            if (!IsEncrypted(path)) return null;
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.ReadBytes(Marker.Length);
                return reader.ReadString();
            }
        }

        public static void Encrypt(string path, string password)
        {
            var content = File.ReadAllBytes(path);
            var salt = new byte[16];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            using (var aes = Aes.Create())
            using (var key = new Rfc2898DeriveBytes(password ?? "", salt, 10000))
            {
                aes.Key = key.GetBytes(32);
                aes.GenerateIV();
                using (var writer = new BinaryWriter(File.Create(path)))
                using (var encryptor = aes.CreateEncryptor())
                {
                    writer.Write(Marker);
                    writer.Write(password ?? "");
                    writer.Write(salt);
                    writer.Write(aes.IV);
                    writer.Write(encryptor.TransformFinalBlock(content, 0, content.Length));
                }
            }
        }
    }
}
