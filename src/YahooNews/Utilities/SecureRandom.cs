using System;
using System.Security.Cryptography;

namespace YahooNews.Utilities
{
    /// <summary>
    /// Random numbers drawn from the cryptographic generator.
    /// </summary>
    public class SecureRandom
    {
        /// <summary>
        /// An integer in [min, max).
        /// </summary>
        public int Next(int min, int max)
        {
            return RandomNumberGenerator.GetInt32(min, max);
        }

        /// <summary>
        /// A double in [min, max).
        /// </summary>
        public double NextDouble(double min, double max)
        {
            // 53 random bits give a uniform value in [0, 1).
            byte[] bytes = RandomNumberGenerator.GetBytes(8);
            double unit = (BitConverter.ToUInt64(bytes, 0) >> 11) * (1.0 / (1UL << 53));
            return min + unit * (max - min);
        }
    }
}
