// スタブ: GNU libidn の C# 移植版 (Gnu.Inet.Encoding) の代わり。
// この環境のパッケージレジストリには提供されていないため、呼ばれている IDNA.ToASCII だけを
// .NET の System.Globalization.IdnMapping に委譲して実装する。
using System.Globalization;

namespace Gnu.Inet.Encoding
{
    /// <summary>
    /// 国際化ドメイン名 (IDNA) の変換
    /// </summary>
    public static class IDNA
    {
        /// <summary>
        /// ドメイン名を ASCII 互換の形式 (Punycode, xn--) に変換します。
        /// </summary>
        /// <param name="input">変換するドメイン名</param>
        /// <returns>ASCII 互換のドメイン名</returns>
        public static string ToASCII(string input)
        {
            return new IdnMapping().GetAscii(input);
        }
    }
}
