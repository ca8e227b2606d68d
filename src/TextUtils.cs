using System.Text;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// 文字列ユーティリティ：\uXXXXのUnicodeに対応したUTF8の表記へ変換。
/// 文字実体参照(\uXXXX)の文字をUTF8に置き換える処理
/// </summary>
static public class TextUtils
{

    /// <summary>
    /// \uXXXXのUnicodeに対応したUTF8の表記へ変換
    /// </summary>
    public static string Unicode2UTF8(string _unicode)
    {
        return Regex.Replace(
            _unicode,
            @"\\u(?<code>[0-9a-fA-F]{4})",
            new MatchEvaluator(Replace)
        );
    }
    public static string Unicode2UTF8(byte[] _unicode)
    {

        // The bytes are read as little-endian UTF-16, re-encoded to UTF-8 and decoded again before
        // the escapes are replaced.
        byte[] input = Encoding.Convert
          (Encoding.Unicode, Encoding.UTF8, _unicode);
        return Regex.Replace(
            Encoding.UTF8.GetString(input),
            @"\\u(?<code>[0-9a-fA-F]{4})",
            new MatchEvaluator(Replace)
        );
    }
    /// <summary>
    /// UTF8をUnicode/UTF16へ変換
    /// </summary>
    public static string UTF82Unicode(byte[] _utf8)
    {
        // UTF8 => UTF16
        byte[] output = Encoding.Convert
          (Encoding.UTF8, Encoding.Unicode, _utf8);
        return Encoding.Unicode.GetString(output);
    }
    /// <summary>
    /// \uXXXXのUnicodeに対応したUTF8の表記へ変換するための
    /// コールバック処理
    /// </summary>
    private static string Replace(Match m)
    {
        // Four hex digits limit the value to 0xFFFF, so the cast to char cannot overflow.
        int code = Convert.ToInt32(m.Groups["code"].Value, 16);
        return ((char)code).ToString();
    }
}
