using System;
using System.Security.Cryptography;

namespace PribeVik.Identity
{
    /// <summary>
    /// Provides password hashing and verification capabilities.
    /// </summary>
    public interface IPasswordHasher
    {
        /// <summary>
        /// Hashes a password.
        /// </summary>
        /// <param name="password">The plain text password.</param>
        /// <returns>The hashed password.</returns>
        string HashPassword(string password);

        /// <summary>
        /// Verifies a password against a hashed password.
        /// </summary>
        /// <param name="hashedPassword">The hashed password to compare against.</param>
        /// <param name="providedPassword">The plain text password to verify.</param>
        /// <returns>True if passwords match, false otherwise.</returns>
        bool VerifyPassword(string hashedPassword, string providedPassword);
    }

    /// <summary>
    /// Implementation of password hasher using PBKDF2 algorithm.
    /// </summary>
    public class PasswordHasher : IPasswordHasher
    {
        /// <summary>
        /// Stored value layout is 16 salt bytes followed by 32 hash bytes, 48 bytes in all, which
        /// Base64 encodes to 64 characters. Changing any of these sizes or the iteration count
        /// makes every stored hash fail verification.
        /// </summary>
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 10000;

        /// <summary>
        /// Each call draws a fresh salt, so hashing the same password twice gives different
        /// strings; compare only through VerifyPassword.
        /// </summary>
        public string HashPassword(string password)
        {
            // Null and empty both throw ArgumentNullException; an empty password is never hashed.
            if (string.IsNullOrEmpty(password))
                throw new ArgumentNullException(nameof(password));

            // Generate a random salt
            var salt = new byte[SaltSize];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(salt);
            }

            // Hash the password with the salt
            var hash = HashPasswordWithSalt(password, salt, Iterations);

            // Combine salt and hash
            var hashedPassword = new byte[SaltSize + HashSize];
            Array.Copy(salt, 0, hashedPassword, 0, SaltSize);
            Array.Copy(hash, 0, hashedPassword, SaltSize, HashSize);

            // Convert to base64 for storage
            return Convert.ToBase64String(hashedPassword);
        }

        public bool VerifyPassword(string hashedPassword, string providedPassword)
        {
            // Missing input counts as a mismatch rather than an error, so callers get false and
            // not an exception.
            if (string.IsNullOrEmpty(hashedPassword) || string.IsNullOrEmpty(providedPassword))
                return false;

            // Malformed Base64 or a decoded value shorter than 48 bytes throws inside this block
            // and ends as false.
            try
            {
                // Convert from base64
                var hashedBytes = Convert.FromBase64String(hashedPassword);

                // Extract salt
                var salt = new byte[SaltSize];
                Array.Copy(hashedBytes, 0, salt, 0, SaltSize);

                // Extract hash
                var hash = new byte[HashSize];
                // Bytes past offset 48 are ignored, so a longer decoded value still verifies on
                // its first 48 bytes.
                Array.Copy(hashedBytes, SaltSize, hash, 0, HashSize);

                // Hash the provided password with the extracted salt
                var hashOfProvidedPassword = HashPasswordWithSalt(providedPassword, salt, Iterations);

                // Compare hashes
                return CryptographicOperations.FixedTimeEquals(hash, hashOfProvidedPassword);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// PBKDF2 with HMAC-SHA256; the same password, salt and iteration count always give the
        /// same 32 bytes.
        /// </summary>
        private static byte[] HashPasswordWithSalt(string password, byte[] salt, int iterations)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(
                password, 
                salt, 
                iterations, 
                HashAlgorithmName.SHA256))
            {
                return pbkdf2.GetBytes(HashSize);
            }
        }
    }
}
