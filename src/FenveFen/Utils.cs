using System.Collections.Generic;
using UnityEngine;

namespace FenveFen
{
    public static class Utils
    {
        /// <summary>
        /// count distinct numbers from 0 to range - 1 in random order; never more than range of them.
        /// </summary>
        public static List<int> GetRandomNumbersList(int count, int range)
        {
            List<int> numbers = new List<int>();
            for (int i = 0; i < range; i++)
            {
                numbers.Add(i);
            }

            numbers = Shuffle(numbers);
            if (numbers.Count > count)
                numbers.RemoveRange(count, numbers.Count - count);

            return numbers;
        }

        /// <summary>
        /// Shuffles the array or list in place and returns it.
        /// </summary>
        public static T Shuffle<T>(T list) where T : IList<int>
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                int tmp = list[i];
                list[i] = list[j];
                list[j] = tmp;
            }
            return list;
        }

        /// <summary>
        /// The number typed so far; an empty or unreadable entry gives 0.
        /// </summary>
        public static int ParseString(string text)
        {
            int result;
            if (int.TryParse(text, out result))
                return result;
            return 0;
        }
    }
}
