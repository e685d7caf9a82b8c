namespace SharpBoy.GBMachine
{
    /// <summary>
    /// Extension helpers for filling, clearing and slicing arrays in place.
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        ///  Initialize all value on the array
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="array">Main array</param>
        /// <param name="defaultValue">Value that will fill</param>
        public static void Init<T>(this T[] array, T defaultValue)
        {
            // A null array is ignored, so callers need no null check of their own.
            if (array == null)
                return;

            for (int i = 0; i < array.Length; i++)
                array[i] = defaultValue;
        }


        /// <summary>
        /// Set range of array to a value
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="array">Initial array</param>
        /// <param name="start">Start Position</param>
        /// <param name="length">Lenght of values</param>
        /// <param name="value">Value</param>
        public static void ClearPart<T>(this T[] array, int start, int length, T value)
        {
            // The range is written only when it ends at or before the array end; otherwise the
            // call does nothing.
            if ((array == null) || (start >= array.Length) || ((start + length) > array.Length))
                return;

            // Fills indices start through start + length - 1 inclusive.
            for (int i = start; i < start + length; i++)
                array[i] = value;
        }

        /// <summary>
        /// Fill array with another
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="array">Initial array</param>
        /// <param name="data">New Array</param>
        public static void Fill<T>(this T[] array, T[] data)
        {
            if (array == null)
                return;

            // Repeats data as a pattern across the whole array. For example, with array length 5
            // and data {a, b}, the result is a b a b a.
            for (int i = 0; i < array.Length; i += data.Length)
                for (int d = 0; d < data.Length; d++)
                {
                    // The last copy of the pattern may run past the end of the array. The index
                    // error that follows ends the fill, leaving earlier writes in place.
                    try
                    {
                        array[i + d] = data[d];
                    }
                    catch 
                    { 
                        return; 
                    }
                }
        }

        /// <summary>
        /// Fill array with another, with valid range
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="array">Initial array</param>
        /// <param name="start">Start Position</param>
        /// <param name="length">Lenght of values</param>
        /// <param name="data">New Array</param>
        public static void FillPart<T>(this T[] array, int start, int length, params T[] data)
        {
            // The same range rule as ClearPart applies: nothing is written if start + length
            // runs past the array length.
            if ((array == null) || (start >= array.Length) || ((start + length) > array.Length))
                return;

            // Steps through the range one pattern length at a time; the last copy stops at
            // start + length.
            for (int i = start; i < start + length; i += data.Length)
                for (int d = 0; d < data.Length && i + d < start + length; d++)
                {
                    // Writing beyond the array end ends the fill at that point, and earlier writes
                    // stay.
                    try
                    {
                        array[i + d] = data[d];
                    }
                    catch 
                    { 
                        return; 
                    }
                }
        }

        /// <summary>
        /// Slice array
        /// </summary>
        /// <typeparam name="T">Type of data</typeparam>
        /// <param name="source">Source Array</param>
        /// <param name="start">Start Position</param>
        /// <param name="end">End Position</param>
        /// <returns>New Array</returns>
        public static T[] Slice<T>(this T[] source, int start, int end)
        {
            // A negative end counts back from the array end. For example, with length 10, start 3
            // and end -2, end becomes 8 and five elements are copied.
            if (end < 0)
            {
                end = source.Length + end;
            }
            int len = end - start;

            // The result is always a new array of end - start elements, and the source is never
            // changed.
            T[] res = new T[len];
            for (int i = 0; i < len; i++)
            {
                res[i] = source[i + start];
            }
            return res;
        }
    }
}
