using System;

namespace SharpBoy.xdHelpers
{
    public static class RandomEx
    {
        static Random Generator = new Random();

        public static void Randomize()
        {
            Generator = new Random();
        }

        /// <summary>
        /// Returns a value from 0 to Max - 1.
        /// </summary>
        public static byte GetByte(int Max)
        {
            return (byte)Generator.Next(Max);
        }
    }
}
