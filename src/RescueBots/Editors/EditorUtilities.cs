namespace RescueBots.Editors
{
    using UnityEngine;

    public static class EditorUtilities
    {
        /// <summary>
        /// Returns the number with an English ordinal suffix. For example, 2 gives "2nd" and 13
        /// gives "13th".
        /// </summary>
        public static string GetNumeralString(int num)
        {
            string result;

            //Numerals - 10 to 20 get "th"
            if (num >= 10 && num <= 20)
            {
                result = num + "th";
            }
            else
            {
                // For negative numbers the remainder is negative, so they always fall to "th".
                int remainder = num % 10;

                //Numerals - 1 = 1st, 21 = 21st, 31 = 31st etc
                if (remainder == 1)
                {
                    result = num + "st";
                }
                //Numerals - 2 = 2nd, 22 = 22nd, 32 = 32nd etc
                else if (remainder == 2)
                {
                    result = num + "nd";
                }
                //Numerals - 3 = 3rd, 23 = 23rd, 33 = 33rd etc
                else if (remainder == 3)
                {
                    result = num + "rd";
                }
                //Numerals for remainder of moduli of 10 is 4th,5th,6th...,8th,9th
                else
                {
                    result = num + "th";
                }
            }

            return result;
        }
    }
}
