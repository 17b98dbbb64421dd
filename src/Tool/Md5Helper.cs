using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace Tool
{
    public class Md5Helper
    {
        /// <summary>
        /// Null or empty input returns an empty string rather than a hash.
        /// </summary>
        public static string Md5(string value)
        {
            string hash = string.Empty;
            if (string.IsNullOrEmpty(value))
            {
                return hash;
            };
            using (MD5 md5Hash = MD5.Create())
            {
                hash = GetMd5Hash(md5Hash, value);
            }

            return hash;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes and returns 32 lowercase hex chars.
        /// </summary>
        static string GetMd5Hash(MD5 md5Hash, string input)
        {

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }


        static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
        {
            // Hash the input.
            string hashOfInput = GetMd5Hash(md5Hash, input);

            // Create a StringComparer an comare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            // Case-insensitive, so an uppercase hex hash still matches.
            return 0 == comparer.Compare(hashOfInput, hash);
        }
    }
}
