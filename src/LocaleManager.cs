/*
 * Looks up a text by key in the current grade's table, loading and scanning the table on every
 * call. The first line whose text before its first '=' equals the key wins. An unknown key gives
 * an empty string, and a trailing '\r' is trimmed so that CRLF files work.
 */
using UnityEngine;

/// <summary>
/// 读取当前年级的文字表 Resources/Locale/&lt;年级&gt;.txt, 每行 key=value
/// </summary>
public class LocaleManager
{
    public static string getLiteral(string key)
    {
        TextAsset table = Resources.Load<TextAsset>("Locale/" + Utils.classIndex);
        foreach (string line in table.text.Split('\n'))
        {
            int i = line.IndexOf('=');
            if (i > 0 && line.Substring(0, i) == key)
            {
                return line.Substring(i + 1).TrimEnd('\r');
            }
        }
        return "";
    }
}
