/*
 * Reads one key's value from an INI file by scanning its lines in order, tracking the current
 * section and returning the first match.
 */
using System;
using System.IO;

namespace Brisalin.IBOSS.PRD.Basics.Library
{
    public static class INIUtility
    {
        /// <summary>
        /// 读取INI文件中[Section]下Key的值，文件、节或键不存在时返回空字符串
        /// </summary>
        public static string ReadIniData(string p_iniFilePath, string p_section, string p_key)
        {
            if (false == File.Exists(p_iniFilePath)) return string.Empty;

            string strSection = null;
            foreach (string strLine in File.ReadAllLines(p_iniFilePath))
            {
                string strText = strLine.Trim();
                // A trimmed bracketed line switches the section, e.g. "[ WCFSetting ]" becomes
                // "WCFSetting"; keys before any header keep a null section and never match.
                if (strText.StartsWith("[") && strText.EndsWith("]"))
                {
                    strSection = strText.Substring(1, strText.Length - 2).Trim();
                    continue;
                }

                int iIndex = strText.IndexOf('=');
                if (iIndex > 0
                    && string.Equals(strSection, p_section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(strText.Substring(0, iIndex).Trim(), p_key, StringComparison.OrdinalIgnoreCase))
                {
                    // Only the first '=' splits the line, so "a = b=c" yields "b=c".
                    return strText.Substring(iIndex + 1).Trim();
                }
            }

            return string.Empty;
        }
    }
}
