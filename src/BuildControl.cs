/*
 * Puts a multi-line array literal on one line, e.g. "[\n  {a:1}\n]" becomes "[{a:1}]"; a null
 * source throws.
 */
using System.Text.RegularExpressions;

/// <summary>
/// 產生前端控制項所需的資料
/// </summary>
public class BuildControl
{
    /// <summary>
    /// 去掉物件陣列文字中的換行與縮排，以便放進HTML屬性；其他文字原樣傳回
    /// </summary>
    public string ArrayObjectFilter(string source)
    {
        if (!source.TrimStart().StartsWith("[")) return source;
        return Regex.Replace(source, @"\s*[\r\n]\s*", "");
    }
}
