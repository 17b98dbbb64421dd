/*
 * Static string helpers: one builds a signed token string from a user id, a time value and a
 * secret, and the others classify characters as digits, ASCII letters, hyphen or CJK ideographs to
 * validate or trim input. CheckInputNameString and CheckExistIllegalLetter share IsChineseLetter
 * and the same allowed set.
 */
using System;
using UnityEngine;

namespace Tool
{
    public class CodeHelper : MonoBehaviour
    {
        public static string GetToken(string uid, string timeSpan, string token)
        {
            // The token is reversed before hashing; for example uid "7", time "100", token "abc"
            // hashes "7100cba" and returns "7.100." followed by 32 lowercase hex digits.
            token = EndUpArray(token);
            token = Md5Helper.Md5(string.Format("{0}{1}{2}", uid, timeSpan, token));
            token = string.Format("{0}.{1}.{2}", uid, timeSpan, token);
            return token;
        }

        public static string EndUpArray(string s)
        {
            int length = s.Length;
            char[] chars = s.ToCharArray();
            // Swaps mirrored positions up to the midpoint, so "abcd" becomes "dcba" and the middle
            // character of an odd-length string stays put.
            for (int i = 0; i < (length / 2); i++)
            {
                chars[i] = char.Parse(s.Substring(length - 1 - i, 1));
                chars[length - 1 - i] = char.Parse(s.Substring(i, 1));
            }
            return new string(chars);
        }

        public static bool CheckIsNumber(string str)
        {
            char[] chars = str.ToLower().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int code = Convert.ToInt32(chars[i]);
                // Accepts only '0'–'9' (0x30–0x39); an empty string passes the loop and returns
                // true.
                if ((code < 0x30) || (code > 0x39))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CheckExistIllegalLetter(string str)
        {
            char[] chars = str.ToLower().ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int code = Convert.ToInt32(chars[i]);
                if (!IsChineseLetter(code))
                {
                    // Allowed characters are CJK ideographs, ASCII digits, ASCII letters and the
                    // hyphen (0x2d); anything else makes the result true, and an empty string
                    // returns false.
                    if (((code < 0x30) || (code > 0x39)) && ((code < 0x61) || (code >= 0x7b)))
                    {
                        if (((code < 0x41) || (code > 90)) && (code != 0x2d))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static string CheckInputNameString(string name, int MaxLength)
        {
            // Width counts a CJK ideograph as 2 and any other allowed character as 1, while
            // disallowed characters are dropped without width.
            int width = 0;
            char[] chars = name.ToCharArray();
            string str = string.Empty;
            for (int i = 0; i < chars.Length; i++)
            {
                if (CheckIsChineseLetter(chars[i]))
                {
                    width += 2;
                }
                else if (CheckIsNotIllegalLetter(chars[i]))
                {
                    width++;
                }
                else
                {
                    continue;
                }
                str = str + chars[i];
                // The check runs after appending, so the width can exceed the limit by one; with
                // MaxLength 5, "ab中文c" returns "ab中文" at width 6. A limit of zero or less still
                // keeps the first allowed character.
                if (width >= MaxLength)
                {
                    break;
                }
            }
            return str;
        }

        public static bool CheckIsNotIllegalLetter(char letter)
        {
            int code = Convert.ToInt32(letter);
            // Same allowed set as CheckExistIllegalLetter, so this returns true exactly for
            // characters that function accepts.
            if ((((code < 0x30) || (code > 0x39)) && ((code < 0x61) || (code >= 0x7b))) && (((code < 0x41) || (code > 90)) && ((code != 0x2d) && !IsChineseLetter(code))))
            {
                return false;
            }
            return true;
        }

        public static bool CheckIsChineseLetter(char letter)
        {
            int code = Convert.ToInt32(letter);
            return IsChineseLetter(code);
        }

        protected static bool IsChineseLetter(int code)
        {
            // The range U+4E00 to U+9FFF inclusive is parsed from hex text on every call.
            int min = Convert.ToInt32("4e00", 0x10);
            int max = Convert.ToInt32("9fff", 0x10);
            if ((code >= min) && (code <= max))
            {
                return true;
            }
            return false;
        }
    }
}
