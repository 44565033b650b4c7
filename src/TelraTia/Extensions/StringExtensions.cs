/*
 * Converts between SCREAMING_SNAKE enum names and PascalCase asset names. Round trips hold only
 * for plain words: "LEVEL_2" becomes "Level2", and that converts back to "LEVEL2".
 */
namespace TelraTia.Extensions
{
    using System.Text;

    public static class StringExtensions
    {
        /// <summary>
        /// Enum name to asset name: "ZALVIMEX_PRIME" gives "ZalvimexPrime".
        /// </summary>
        public static string EnumToAssetName(this string self)
        {
            StringBuilder builder = new StringBuilder(self.Length);

            foreach (string word in self.Split('_'))
            {
                // Empty parts from leading or doubled underscores are skipped: "A__B" gives "AB".
                if (word.Length > 0)
                {
                    builder.Append(char.ToUpperInvariant(word[0]));
                    builder.Append(word.Substring(1).ToLowerInvariant());
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Asset name to enum name: "ZalvimexPrime" gives "ZALVIMEX_PRIME".
        /// </summary>
        public static string AssetNameToEnum(this string self)
        {
            StringBuilder builder = new StringBuilder(self.Length + 4);

            for (int i = 0; i < self.Length; i++)
            {
                // An underscore goes in only where a lowercase letter is followed by an uppercase
                // one. "HTTPServer" gives "HTTPSERVER", and "Level2Boss" gives "LEVEL2BOSS".
                if (i > 0 && char.IsUpper(self[i]) && char.IsLower(self[i - 1]))
                {
                    builder.Append('_');
                }

                builder.Append(char.ToUpperInvariant(self[i]));
            }

            return builder.ToString();
        }
    }
}
