/*
 * Appends timestamped, level-tagged lines to UTF-8 text files and reads, sizes or deletes such
 * files. The name-based methods map a name to StartupPath\Log\<name>, adding .log when the name
 * has no dot; GetCreateFile also creates the Log folder, so writers work before it exists. Debug,
 * Info and Warn write only when their flag is true, while Error and Fatal write whenever a name is
 * given. All writers do nothing for a null or empty name and swallow any exception, so logging
 * never interrupts the caller; ReadFile and GetFileSize rethrow instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace Brisalin.IBOSS.PRD.WCF.WindowsService
{
    public static class LogFileOperation
    {
        /// <summary>
        /// Each line has the form &lt;timestamp&gt;(Debug) - &lt;info&gt;; the file is opened in
        /// append mode and closed after that one line, so no handle stays open between calls.
        /// </summary>
        public static void Debug(string p_fileName, bool p_logType, string p_info)
        {
            try
            {
                // When false, nothing happens at all, not even creation of the Log folder.
                if (p_logType)
                {
                    if (false == string.IsNullOrEmpty(p_fileName))
                    {
                        string strDataTime = GetNowDateTime();
                        string strFile = GetCreateFile(p_fileName);

                        using (StreamWriter sw = new StreamWriter(strFile, true, Encoding.UTF8))
                        {
                            sw.WriteLine(strDataTime + "(Debug) - " + p_info);
                            sw.Close();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same steps as Debug, with the tag (Info).
        /// </summary>
        public static void Info(string p_fileName, bool p_logType, string p_info)
        {
            try
            {
                if (p_logType)
                {
                    if (false == string.IsNullOrEmpty(p_fileName))
                    {
                        string strDataTime = GetNowDateTime();
                        string strFile = GetCreateFile(p_fileName);

                        using (StreamWriter sw = new StreamWriter(strFile, true, Encoding.UTF8))
                        {
                            sw.WriteLine(strDataTime + "(Info) - " + p_info);
                            sw.Close();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Same steps as Debug, with the tag (Warn).
        /// </summary>
        public static void Warn(string p_fileName, bool p_logType, string p_info)
        {
            try
            {
                if (p_logType)
                {
                    if (false == string.IsNullOrEmpty(p_fileName))
                    {
                        string strDataTime = GetNowDateTime();
                        string strFile = GetCreateFile(p_fileName);

                        using (StreamWriter sw = new StreamWriter(strFile, true, Encoding.UTF8))
                        {
                            sw.WriteLine(strDataTime + "(Warn) - " + p_info);
                            sw.Close();
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Has no switch parameter: error lines are written whenever the name is non-empty.
        /// </summary>
        public static void Error(string p_fileName, string p_info)
        {
            try
            {
                if (false == string.IsNullOrEmpty(p_fileName))
                {
                    string strDataTime = GetNowDateTime();
                    string strFile = GetCreateFile(p_fileName);

                    using (StreamWriter sw = new StreamWriter(strFile, true, Encoding.UTF8))
                    {
                        sw.WriteLine(strDataTime + "(Error) - " + p_info);
                        sw.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Unlike Error, the name is used as a full path exactly as given, with no Log folder, no
        /// .log suffix and no folder creation, so if the target directory does not exist the line
        /// is silently dropped.
        /// </summary>
        public static void ErrorFile(string p_fileName, string p_info)
        {
            try
            {
                if (false == string.IsNullOrEmpty(p_fileName))
                {
                    string strDataTime = GetNowDateTime();
                    string strFile = p_fileName;

                    using (StreamWriter sw = new StreamWriter(strFile, true, Encoding.UTF8))
                    {
                        sw.WriteLine(strDataTime + "(Error) - " + p_info);
                        sw.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes like Error with the tag (Fatal); Service1 logs host open and close events at this
        /// level, so those lines appear even when the log switch is off.
        /// </summary>
        public static void Fatal(string p_fileName, string p_info)
        {
            try
            {
                if (false == string.IsNullOrEmpty(p_fileName))
                {
                    string strDataTime = GetNowDateTime();
                    string strFile = GetCreateFile(p_fileName);

                    using (StreamWriter sw = new StreamWriter(strFile, true, Encoding.UTF8))
                    {
                        sw.WriteLine(strDataTime + "(Fatal) - " + p_info);
                        sw.Close();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Replaces the file: DeleteFile removes any old copy, the writer opens with append false,
        /// and each list entry becomes one line in list order. A null list throws inside the try
        /// after the empty file is created, so the file is left empty.
        /// </summary>
        public static void CreateSqlFile(string p_fileName, List<string> p_sql)
        {
            try
            {
                if (false == string.IsNullOrEmpty(p_fileName))
                {
                    DeleteFile(p_fileName);
                    string strFile = GetCreateFile(p_fileName);

                    using (StreamWriter sw = new StreamWriter(strFile, false, Encoding.UTF8))
                    {
                        foreach (string strSql in p_sql)
                        {
                            sw.WriteLine(strSql);
                        }

                        sw.Close();
                    }
                }
            }
            catch { }
        }


        ///<summary>
        /// 删除日志文件
        /// </summary>
        /// <param name="p_fileName"></param>
        public static void DeleteLogFile(string p_fileName)
        {
            DeleteFile(p_fileName);
        }


        /// <summary>
        /// 读取日志文件
        /// </summary>
        public static byte[] ReadFile(string p_fileName)
        {
            // The path prefix is built outside the try so the not-found result below can include
            // it.
            string strFilePath = ConfigConst.StartupPath + "\\" + "Log" + "\\";

            try
            {
                string strLogFileName = p_fileName;
                // Same name mapping as GetCreateFile: report becomes report.log, while report.txt
                // is used unchanged.
                if (false == p_fileName.Contains(".")) strLogFileName = p_fileName + ".log";

                strFilePath = strFilePath + strLogFileName;

                if (File.Exists(strFilePath))
                {
                    var fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    // The whole file is read into one array sized from the stream length.
                    var readByte = new byte[fileStream.Length];
                    var binaryReader = new BinaryReader(fileStream, Encoding.UTF8);
                    binaryReader.Read(readByte, 0, readByte.Length);

                    binaryReader.Close();
                    fileStream.Close();
                    fileStream.Dispose();
                    return readByte;

                }
            }
            catch (Exception e)
            {
                throw (e);
            }

            // Reached only when the file is absent: the caller gets the UTF-8 bytes of the full
            // path plus a not-found message instead of an exception, so a non-empty result alone
            // does not prove the file existed.
            return Encoding.UTF8.GetBytes(strFilePath + " 日志文件不存在！");
        }

        /// <summary>
        /// 读取日志文件长度
        /// </summary>
        public static long GetFileSize(string p_fileName)
        {
            string strFilePath = ConfigConst.StartupPath + "\\" + "Log" + "\\";

            try
            {
                string strLogFileName = p_fileName;
                if (false == p_fileName.Contains(".")) strLogFileName = p_fileName + ".log";

                strFilePath = strFilePath + strLogFileName;
                if (File.Exists(strFilePath))
                {
                    var fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);

                    // The length comes from an opened stream, which is closed again before
                    // returning.
                    long lFileLength = fileStream.Length;

                    fileStream.Close();
                    fileStream.Dispose();

                    return lFileLength;
                }
            }
            catch (Exception e)
            {
                throw (e);
            }

            // An absent file gives 0, the same as an existing empty file.
            return 0;
        }

        private static string GetNowDateTime()
        {
            // Local time to the millisecond, with a comma before the milliseconds.
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss,fff");
        }

        private static string GetCreateFile(string p_fileName)
        {
            string strFilePath = ConfigConst.StartupPath + "\\" + "Log" + "\\";
            // Creates StartupPath\Log on demand so the first write does not fail on a missing
            // folder.
            DirectoryInfo dirInfo = new DirectoryInfo(strFilePath);
            if (false == dirInfo.Exists)
            {
                dirInfo.Create();
            }

            string strFileName = p_fileName;

            // Any dot counts, not just an extension, so a name like app.v2 gets no .log added.
            if (false == p_fileName.Contains("."))
            {
                strFileName = p_fileName + ".log";
            }

            return strFilePath + strFileName;
        }

        /// <summary>
        /// Errors such as a locked or read-only file are swallowed, so callers cannot tell whether
        /// the delete happened; a missing file is simply skipped.
        /// </summary>
        private static void DeleteFile(string p_fileName)
        {
            try
            {
                string strFilePath = ConfigConst.StartupPath + "\\" + "Log" + "\\";

                string strLogFileName = p_fileName;
                if (false == p_fileName.Contains(".")) strLogFileName = p_fileName + ".log";

                strFilePath = strFilePath + strLogFileName;

                if (File.Exists(strFilePath))
                    File.Delete(strFilePath);
            }
            catch { }
        }
    }
}
