/*
 * Static string helpers: UTF-8 and Base64 conversion, including a URL-safe unpadded form used to
 * encode HMAC-SHA256 digests. Regex checks for email addresses, phone numbers, passcodes and file
 * extensions. A country-to-dialing-code table and a few formatting and counting routines. The
 * conversion helpers build on one another: Base64 encoding of text goes through the UTF-8 helper,
 * and the URL-safe variants go through the plain Base64 one. Null or empty input usually comes
 * back as null rather than an empty value. The only state is a per-thread UTF8Encoding instance
 * and the compiled regexes, which are created once when the class is first used.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace SyvoNor.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Null and the empty string both give null, not an empty array, so callers must check for
        /// null even for valid empty text.
        /// </summary>
        public static byte[] StringToUTF8Bytes(string toBeEncoded)
        {
            byte[] result = null;
            // Goes through the per-thread Encoding property below rather than a shared instance.
            if (toBeEncoded != null && !toBeEncoded.Equals("")) result = Encoding.GetBytes(toBeEncoded);

            return result;
        }

        public static string UTF8BytesToString(byte[] toBeDecoded)
        {
            // The full-array overload reads Length before the null check in the overload it calls,
            // so a null array never reaches that check.
            return UTF8BytesToString(toBeDecoded, 0, toBeDecoded.Length);
        }

        public static string UTF8BytesToString(byte[] toBeDecoded, int startIndex, int count)
        {
            string result = null;
            // An empty array gives null rather than an empty string. The startIndex and count
            // bounds are left to UTF8Encoding.GetString to validate.
            if (toBeDecoded != null && toBeDecoded.Length != 0) result = Encoding.GetString(toBeDecoded, startIndex, count);

            return result;
        }

        public static string BytesToBase64String(byte[] toBeEncoded)
        {
            string result = null;
            // Same null-for-empty rule as the UTF-8 helpers, so EncodeToBase64String("") returns
            // null.
            if (toBeEncoded != null && toBeEncoded.Length != 0) result = Convert.ToBase64String(toBeEncoded);

            return result;
        }

        public static byte[] DecodeBase64ToByte(string base64String)
        {
            // Throws on null input and on text that is not valid Base64. DecodeBase64ToString
            // wraps both cases.
            return Convert.FromBase64String(base64String);
        }

        public static string BytesToURLSafeBase64String(byte[] toBeEncoded)
        {
            // A null here means the input was null or empty, and that null is passed through
            // unchanged.
            var result = BytesToBase64String(toBeEncoded);
            if (result == null) return null;

            // Swaps the two Base64 characters that clash in URLs, '+' to '-' and '/' to '_'. The
            // '=' padding is kept; BytesToURLSafeNoPaddingBase64String strips it.
            result = result.Replace('+', '-');
            result = result.Replace('/', '_');

            return result;
        }

        /// <summary>
        /// Native Windows comparison that orders runs of digits by numeric value, so "file2" sorts
        /// before "file10". It returns a negative, zero or positive int like other comparers. It
        /// only loads where shlwapi.dll exists.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("shlwapi.dll", ExactSpelling = true,
            CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string x, string y);

        #region Util methods

        #region Constant

        /// <summary>
        ///     the BOM in utf-16 is, the BOM at the begging of xml string
        /// </summary>
        public const char BOM_UTF16 = (char)65279;

        public const char CTRL_CHAR_LEFT_TO_RIGHT = (char)8206;
        public const char CTRL_CHAR_RIGHT_TO_LEFT = (char)8207;

        #endregion

        #region Regex represents for constraints and descriptions

        /// <summary>
        /// Needs at least one character before '@' and a non-dot character right after it. It must
        /// end in a dot plus one of the listed suffixes. There is no IgnoreCase option, so an
        /// upper-case suffix such as ".COM" does not match.
        /// </summary>
        private static readonly Regex RegexForEmailValidation = new Regex(
            "^.+@[^\\.].*\\.(org|com|cn|net|edu|hk|gov|biz|travel|pro|name|cc|tc|info|ws)$",
            RegexOptions.Compiled);

        /// <summary>
        /// Exactly 11 characters: a leading '1' followed by ten digits. Spaces, dashes and a '+'
        /// prefix are rejected.
        /// </summary>
        private static readonly Regex RegexForCellPhoneNumValidationLoose = new Regex("^1\\d{10}$",
            RegexOptions.Compiled);

        /// <summary>
        /// Allows zero or more groups of '+' followed by one to three digits, then an optional '1',
        /// then 4 to 30 digits. "+4412345678" and a bare "12345" both pass.
        /// </summary>
        private static readonly Regex RegexForInternationalPhoneNum = new Regex("^(\\+\\d{1,3})*1?\\d{4,30}$",
            RegexOptions.Compiled);

        /// <summary>
        /// 6 to 16 characters drawn from word characters and the listed symbols. In .NET, \w also
        /// covers non-ASCII letters and digits.
        /// </summary>
        private static readonly Regex RegexForPasswordValidation = new Regex("^[\\w!@#$%^&*()\\-+_=]{6,16}$",
            RegexOptions.Compiled);

        /// <summary>
        /// Not anchored, so it finds addresses embedded in longer text. Use Matches or Match to
        /// pull several addresses out of one string, rather than IsMatch for validation.
        /// </summary>
        public static readonly Regex EmailListRegex = new Regex(
            "[a-zA-Z0-9!#$%&'*+-/=?^_`{|}~]+(\\.[a-zA-Z0-9!#$%&'*+-/=?^_`{|}~]+)*@(([a-zA-Z0-9]([a-zA-Z0-9-]*[a-zA-Z0-9])?\\.)+[a-zA-Z0-9]([a-z-A-Z0-9-]{0,61}[a-zA-Z0-9])?\\.?)",
            RegexOptions.Compiled);

        /// <summary>
        ///     file extension is digits or alphabet charactor and "-"
        /// </summary>
        public static readonly Regex PossibleFileExtensionRegex =
            new Regex("^(\\-|[a-zA-Z0-9]){2,10}$", RegexOptions.Compiled);

        #endregion

        #region Represents for language code map

        /// <summary>
        ///     get the country code map, we use this map to determine phone number prefix
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> CountryCodeMap { get; } =
            new System.Collections.Generic.Dictionary<string, string>
            {
                {"ad", "376" },
                {"ae", "971" },
                {"ag", "1268" },
                {"ai", "1264" },
                {"al", "355" },
                {"am", "374" },
                {"ao", "244" },
                {"aq", "672" },
                {"ar", "54" },
                {"as", "1684" },
                {"at", "43" },
                {"au", "61" },
                {"aw", "297" },
                {"ax", "358" },
                {"az", "994" },
                {"ba", "387" },
                {"bb", "1246" },
                {"bd", "880" },
                {"be", "32" },
                {"bf", "226" },
                {"bh", "973" },
                {"bi", "257" },
                {"bj", "229" },
                {"bl", "590" },
                {"bm", "1441" },
                {"bn", "673" },
                {"bo", "591" },
                {"bq", "599" },
                {"br", "55" },
                {"bs", "1242" },
                {"bt", "975" },
                {"bv", "0" },
                {"bw", "267" },
                {"by", "375" },
                {"bz", "501" },
                {"ca", "1" },
                {"cc", "61" },
                {"cd", "243" },
                {"cf", "236" },
                {"cg", "242" },
                {"ch", "41" },
                {"ci", "225" },
                {"ck", "682" },
                {"cl", "56" },
                {"cm", "237" },
                {"cn", "86" },
                {"co", "57" },
                {"cr", "506" },
                {"cu", "53" },
                {"cv", "238" },
                {"cw", "5999" },
                {"cx", "61" },
                {"cy", "357" },
                {"cz", "420" },
                {"de", "49" },
                {"dj", "253" },
                {"dk", "45" },
                {"dm", "1767" },
                {"do", "1890" },
                {"dz", "213" },
                {"ec", "593" },
                {"ee", "372" },
                {"eg", "20" },
                {"eh", "212" },
                {"er", "291" },
                {"es", "34" },
                {"et", "251" },
                {"fi", "358" },
                {"fj", "679" },
                {"fk", "500" },
                {"fm", "691" },
                {"fo", "298" },
                {"fr", "33" },
                {"ga", "241" },
                {"gb", "44" },
                {"gd", "1473" },
                {"ge", "995" },
                {"gf", "594" },
                {"gg", "44" },
                {"gh", "233" },
                {"gi", "350" },
                {"gl", "299" },
                {"gm", "220" },
                {"gn", "224" },
                {"gp", "590" },
                {"gq", "240" },
                {"gr", "30" },
                {"gs", "500" },
                {"gt", "502" },
                {"gu", "1671" },
                {"gw", "245" },
                {"gy", "592" },
                {"hk", "852" },
                {"hm", "0" },
                {"hn", "504" },
                {"hr", "385" },
                {"ht", "509" },
                {"hu", "36" },
                {"id", "62" },
                {"ie", "353" },
                {"il", "972" },
                {"im", "44" },
                {"in", "91" },
                {"io", "246" },
                {"iq", "964" },
                {"ir", "98" },
                {"is", "354" },
                {"it", "39" },
                {"je", "44" },
                {"jm", "1876" },
                {"jo", "962" },
                {"jp", "81" },
                {"ke", "254" },
                {"kg", "996" },
                {"kh", "855" },
                {"ki", "686" },
                {"km", "269" },
                {"kn", "1869" },
                {"kp", "850" },
                {"kr", "82" },
                {"kw", "965" },
                {"ky", "1345" },
                {"kz", "7" },
                {"la", "856" },
                {"lb", "961" },
                {"lc", "1758" },
                {"li", "423" },
                {"lk", "94" },
                {"lr", "231" },
                {"ls", "266" },
                {"lt", "370" },
                {"lu", "352" },
                {"lv", "371" },
                {"ly", "218" },
                {"ma", "212" },
                {"mc", "377" },
                {"md", "373" },
                {"me", "382" },
                {"mf", "590" },
                {"mg", "261" },
                {"mh", "692" },
                {"mk", "389" },
                {"ml", "223" },
                {"mm", "95" },
                {"mn", "976" },
                {"mo", "853" },
                {"mp", "1" },
                {"mq", "596" },
                {"mr", "222" },
                {"ms", "1664" },
                {"mt", "356" },
                {"mu", "230" },
                {"mv", "960" },
                {"mw", "265" },
                {"mx", "52" },
                {"my", "60" },
                {"mz", "258" },
                {"na", "264" },
                {"nc", "687" },
                {"ne", "227" },
                {"nf", "672" },
                {"ng", "234" },
                {"ni", "505" },
                {"nl", "31" },
                {"no", "47" },
                {"np", "977" },
                {"nr", "674" },
                {"nu", "683" },
                {"nz", "64" },
                {"om", "968" },
                {"pa", "507" },
                {"pe", "51" },
                {"pf", "689" },
                {"pg", "675" },
                {"ph", "63" },
                {"pk", "92" },
                {"pl", "48" },
                {"pm", "508" },
                {"pn", "64" },
                {"pr", "1939" },
                {"ps", "970" },
                {"pt", "351" },
                {"pw", "680" },
                {"py", "595" },
                {"qa", "974" },
                {"re", "262" },
                {"ro", "40" },
                {"rs", "381" },
                {"ru", "7" },
                {"rw", "250" },
                {"sa", "966" },
                {"sb", "677" },
                {"sc", "248" },
                {"sd", "249" },
                {"se", "46" },
                {"sg", "65" },
                {"sh", "290" },
                {"si", "386" },
                {"sj", "47" },
                {"sk", "421" },
                {"sl", "232" },
                {"sm", "378" },
                {"sn", "221" },
                {"so", "252" },
                {"sr", "597" },
                {"ss", "211" },
                {"st", "239" },
                {"sv", "503" },
                {"sx", "1721" },
                {"sy", "963" },
                {"sz", "268" },
                {"tc", "1649" },
                {"td", "235" },
                {"tf", "0" },
                {"tg", "228" },
                {"th", "66" },
                {"tj", "992" },
                {"tk", "690" },
                {"tl", "670" },
                {"tm", "993" },
                {"tn", "216" },
                {"to", "676" },
                {"tr", "90" },
                {"tt", "1868" },
                {"tv", "688" },
                {"tw", "886" },
                {"tz", "255" },
                {"ua", "380" },
                {"ug", "256" },
                {"um", "246" },
                {"us", "1" },
                {"uy", "598" },
                {"uz", "998" },
                {"va", "379" },
                {"vc", "1784" },
                {"ve", "58" },
                {"vg", "1284" },
                {"vi", "1340" },
                {"vn", "84" },
                {"vu", "678" },
                {"wf", "681" },
                {"ws", "685" },
                {"xk", "383" },
                {"xx", "262" },
                {"ye", "967" },
                {"yt", "262" },
                {"za", "27" },
                {"zm", "260" },
                {"zw", "263" }
            };

        #endregion

        #region Util functions

        /// <summary>
        /// Result never exceeds len. Strings that already fit are returned as-is. For len of 7 or
        /// less, it returns a plain prefix of len characters. Otherwise it keeps equal head and
        /// tail pieces around six dots. Example: a 20-char string with len 12 gives lenToTrunc 6,
        /// so 3 + 6 + 3 = 12 characters. With len 13, lenToTrunc is 7 and integer division keeps 3
        /// per side, giving 12.
        /// </summary>
        public static string ShortenString(string str, int len)
        {
            var expression = "......";

            // Dereferences str, so a null str throws here.
            if (str.Length <= len)
                return str;
            // The six-dot marker plus at least one kept character on each side would not fit, so
            // this returns a simple prefix instead.
            if (expression.Length + 1 >= len)
                return str.Substring(0, len);

            var returnString = new StringBuilder(len);
            var lenToTrunc = len - expression.Length;

            returnString.Append(str.Substring(0, lenToTrunc / 2));
            returnString.Append(expression);
            // Takes the last lenToTrunc / 2 characters. Since str is longer than len here, the
            // start index stays positive.
            returnString.Append(str.Substring(str.Length - lenToTrunc / 2,
                lenToTrunc / 2));

            return returnString.ToString();
        }

        /// <summary>
        /// Null, empty and anything over 54 characters are rejected before the regex runs. This
        /// bounds the matching cost of the leading ".+" and ".*".
        /// </summary>
        public static bool IsEmailAddr(string inputEmail)
        {
            //we think it's too long input email is unvalid
            if (string.IsNullOrEmpty(inputEmail) || inputEmail.Length > 54)
                return false;

            return RegexForEmailValidation.IsMatch(inputEmail);
        }

        public static string EncodeToBase64String(string strToEncoded)
        {
            // Both inner helpers map null or empty to null, so the result is null for those inputs
            // rather than an empty Base64 string.
            return BytesToBase64String(StringToUTF8Bytes(strToEncoded));
        }


        /// <summary>
        /// Inverse of EncodeToBase64String. A null input or malformed Base64 comes out as an
        /// ArgumentException whose inner exception holds the original error. Input that decodes to
        /// zero bytes returns null.
        /// </summary>
        public static string DecodeBase64ToString(string strToDecoded)
        {
            try
            {
                return UTF8BytesToString(DecodeBase64ToByte(strToDecoded));
            }
            catch (Exception exp)
            {
                throw new ArgumentException("the input string is not a valid base64 string", exp);
            }
        }

        
        /// <summary>
        /// With a nickname, gives the nickname shortened to at most 12 characters followed by the
        /// account in parentheses. A 16-char nickname "abcdefghijklmnop" with account "u1" gives
        /// "abc......nop(u1)". Without a nickname, the account is returned unchanged, even if null.
        /// </summary>
        public static string GetFriendlyAccoutName(string account, string nickName)
        {
            if (!string.IsNullOrEmpty(nickName))
                return ShortenString(nickName, 12) + "(" + account + ")";
            return account;
        }

        /// <summary>
        /// Null or empty returns false up front. The compiled regex would throw on null.
        /// </summary>
        public static bool IsChineseCellPhoneNumValid(string phoneNumText)
        {
            if (!string.IsNullOrEmpty(phoneNumText))
                return RegexForCellPhoneNumValidationLoose.IsMatch(phoneNumText);
            return false;
        }

        public static bool IsInternationalPhoneNumValid(string phoneNumText)
        {
            if (!string.IsNullOrEmpty(phoneNumText))
                return RegexForInternationalPhoneNum.IsMatch(phoneNumText);
            return false;
        }

        /// <summary>
        /// Same null guard as the phone checks. The length and character rules live entirely in
        /// RegexForPasswordValidation.
        /// </summary>
        public static bool IsPasscodeValid(string passcode)
        {
            if (!string.IsNullOrEmpty(passcode))
                return RegexForPasswordValidation.IsMatch(passcode);
            return false;
        }

        #endregion

        /// <summary>
        /// ThreadStatic fields start as null on every thread, and a field initializer would run on
        /// only one thread. That is why the lazy null check in Encoding is needed.
        /// </summary>
        [ThreadStatic] private static UTF8Encoding s_utf8Encoding;

        /// <summary>
        /// Each thread gets its own UTF8Encoding, created on first use. The default constructor
        /// writes no byte-order mark and replaces invalid byte sequences instead of throwing.
        /// </summary>
        private static UTF8Encoding Encoding
        {
            get
            {
                if (s_utf8Encoding == null) s_utf8Encoding = new UTF8Encoding();

                return s_utf8Encoding;
            }
        }

        /// <summary>
        /// Strips every run of non-digit characters, so "+86 (10) 1234" gives "86101234". \D is
        /// Unicode-aware, so non-ASCII digits survive. A null input makes Regex.Replace throw.
        /// </summary>
        public static string ExtractDigitsFromString(string original)
        {
            return Regex.Replace(original, @"\D+", "");
        }

        /// <summary>
        /// Counts non-overlapping occurrences. After each hit, the search resumes past the end of
        /// that match, so "aaaa" with "aa" gives 2, not 3. Null or empty arguments give 0. Matching
        /// uses invariant-culture comparison rather than ordinal.
        /// </summary>
        public static int CountMatches(string source, string subString)
        {
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(subString))
                return 0;

            var result = 0;
            var position = source.IndexOf(subString, StringComparison.InvariantCulture);
            while (position != -1)
            {
                result++;
                position = source.IndexOf(subString, position + subString.Length,
                    StringComparison.InvariantCulture);
            }
            return result;
        }

        /// <summary>
        /// Extension method on byte[]. The key is passed straight to HMACSHA256, which accepts keys
        /// of any length. The 32-byte digest becomes a 43-character URL-safe string with no
        /// padding.
        /// </summary>
        public static string ToHMACSHA256(this byte[] entity, byte[] key)
        {
            // The using block disposes the HMAC instance, which holds key material, as soon as the
            // digest is computed.
            using (var hs = new HMACSHA256(key))
            {
                return BytesToURLSafeNoPaddingBase64String(hs.ComputeHash(entity));
            }
        }

        public static string BytesToURLSafeNoPaddingBase64String(byte[] toBeEncoded)
        {
            // Removes the trailing '=' padding left by the URL-safe encoder. A 32-byte input gives
            // 44 Base64 characters with one '=', which becomes 43.
            return BytesToURLSafeBase64String(toBeEncoded).TrimEnd('=');
        }

        public static bool PossibleFileExtension(string ext)
        {
            // The regex is anchored and allows only 2 to 10 ASCII letters, digits or hyphens. Pass
            // the extension without its dot: "tar-gz" matches, while ".txt" and "c" do not. Null
            // or empty returns false.
            return !string.IsNullOrEmpty(ext) && PossibleFileExtensionRegex.IsMatch(ext);
        }
        #endregion
    }
}
