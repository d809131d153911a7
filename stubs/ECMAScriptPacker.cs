// Stand-in for the third-party ECMAScriptPacker, which no package registry serves: the same calls,
// its own code. NUglify minifies; Numeric, Mid and Normal then replace each word by a code in base
// 10, 36 or 62 and wrap the result in a small decoder that restores the script before running it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using NUglify;

namespace Dean.Edwards.ECMAScriptPacker
{
    public enum PackerEncoding { None, Numeric, Mid, Normal }

    public class ECMAScriptPacker
    {
        private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private PackerEncoding m_Encoding;

        // fastDecode and specialChars are taken for the callers' sake; this stand-in does not use them.
        public ECMAScriptPacker(PackerEncoding encoding, bool fastDecode, bool specialChars)
        {
            m_Encoding = encoding;
        }

        public string Pack(string script)
        {
            UglifyResult result = Uglify.Js(script);
            if (result.HasErrors) throw new Exception(string.Join("; ", result.Errors.Select(err => err.ToString())));
            if (m_Encoding == PackerEncoding.None) return result.Code;

            int radix = m_Encoding == PackerEncoding.Numeric ? 10 : m_Encoding == PackerEncoding.Mid ? 36 : 62;
            Regex word = new Regex(@"\w+", RegexOptions.ECMAScript);
            // the most frequent words get the shortest codes
            string[] words = word.Matches(result.Code).Cast<Match>().GroupBy(m => m.Value)
                .OrderByDescending(g => g.Count()).Select(g => g.Key).ToArray();
            Dictionary<string, string> codes = new Dictionary<string, string>();
            for (int i = 0; i < words.Length; i++) codes[words[i]] = Encode(i, radix);
            string packed = word.Replace(result.Code, m => codes[m.Value]);

            return "eval(function(s,r,w){return s.replace(/\\w+/g,function(c){for(var n=0,i=0;i<c.length;i++)n=n*r+'"
                + Digits + "'.indexOf(c.charAt(i));return w[n]})}('" + Quote(packed) + "'," + radix + ",'"
                + string.Join("|", words) + "'.split('|')));";
        }

        private static string Encode(int n, int radix)
        {
            string code = "";
            do
            {
                code = Digits[n % radix] + code;
                n /= radix;
            } while (n > 0);
            return code;
        }

        private static string Quote(string s)
        {
            return s.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\n", "\\n").Replace("\r", "\\r")
                .Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029");
        }
    }
}
