/*
 * Shortens a double to at most seven characters of number, followed by a suffix for its power of a
 * thousand, so large amounts display compactly. A chain of thresholds picks a band and scales the
 * value into it, then the result is formatted with up to three decimals and cut to seven
 * characters.
 */
namespace BRIVEVEL
{
    public class NKNumber
    {
        /// <summary>
        /// Each branch tests num against the next power of a thousand and divides by the previous
        /// one, so the kept value lies in [1, 1000). For example, 1234567 is below 1e9, becomes
        /// 1.234567 and returns "1.235M".
        /// </summary>
        public static string format(double num)
        {
            string suffix;

            double newNum;

            //suffix
            if (num < 1000)
            {
                // Zero, negatives and fractions all land here unscaled, since every one of them is
                // below 1000.
                newNum = num;
                suffix = "";
            }
            else if (num < 1000000)
            {
                newNum = num / 1000;
                suffix = "K";
            }
            else if (num < 1000000000)
            {
                newNum = num / 1000000;
                suffix = "M";
            }
            else if (num < 1000000000000)
            {
                newNum = num / 1000000000;
                suffix = "B";
            }
            else if (num < 1000000000000000)
            {
                newNum = num / 1000000000000;
                suffix = "T";
            }
            else if (num < 1000000000000000000)
            {
                newNum = num / 1000000000000000;
                suffix = "a";
            }
            else if (num < 1e21)
            {
                newNum = num / 1000000000000000000;
                suffix = "b";
            }
            else if (num < 1e24)
            {
                newNum = num / 1e21;
                suffix = "c";
            }
            else if (num < 1e27)
            {
                newNum = num / 1e24;
                suffix = "d";
            }
            else if (num < 1e30)
            {
                newNum = num / 1e27;
                suffix = "e";
            }
            else if (num < 1e33)
            {
                newNum = num / 1e30;
                suffix = "f";
            }
            else if (num < 1e36)
            {
                newNum = num / 1e33;
                suffix = "g";
            }
            else if (num < 1e39)
            {
                newNum = num / 1e36;
                suffix = "h";
            }
            else if (num < 1e42)
            {
                newNum = num / 1e39;
                suffix = "i";
            }
            else if (num < 1e45)
            {
                newNum = num / 1e42;
                suffix = "j";
            }
            else if (num < 1e48)
            {
                newNum = num / 1e45;
                suffix = "k";
            }
            else if (num < 1e51)
            {
                newNum = num / 1e48;
                suffix = "l";
            }
            else if (num < 1e54)
            {
                newNum = num / 1e51;
                suffix = "m";
            }
            else if (num < 1e57)
            {
                newNum = num / 1e54;
                suffix = "o";
            }
            else if (num < 1e60)
            {
                newNum = num / 1e57;
                suffix = "p";
            }
            else if (num < 1e63)
            {
                newNum = num / 1e60;
                suffix = "q";
            }
            else if (num < 1e66)
            {
                newNum = num / 1e63;
                suffix = "r";
            }
            else if (num < 1e69)
            {
                newNum = num / 1e66;
                suffix = "s";
            }
            else if (num < 1e72)
            {
                newNum = num / 1e69;
                suffix = "t";
            }
            else if (num < 1e75)
            {
                newNum = num / 1e72;
                suffix = "u";
            }
            else if (num < 1e78)
            {
                newNum = num / 1e75;
                suffix = "v";
            }
            else if (num < 1e81)
            {
                newNum = num / 1e78;
                suffix = "w";
            }
            else if (num < 1e84)
            {
                newNum = num / 1e81;
                suffix = "x";
            }
            else if (num < 1e87)
            {
                newNum = num / 1e84;
                suffix = "y";
            }
            else if (num < 1e90)
            {
                newNum = num / 1e87;
                suffix = "z";
            }
            else
            {
                // Values from 1e90 up reach this branch, and so does NaN, which fails every
                // comparison; here the scaled value is no longer kept below 1000.
                newNum = num / 1e90;
                suffix = "inf";
            }

            // The pattern rounds to at most three decimals and drops trailing zeros, so 1500 gives
            // 1.5 and "1.5K"; the decimal separator follows the current culture.
            string formatted = string.Format("{0:0.###}", newNum);
            // Only long results are cut, and the cut does not round. For example, 1e100 scales to
            // 1e10 and prints "10000000000", which becomes "1000000inf", while -123456.5 becomes
            // "-123456".
            if(formatted.Length>7) formatted = formatted.Substring(0, 7);//seven letters version

            return formatted + suffix;

        }
    }
}
