/*
 * Exposes the log-file operations of the WCF contract: each call passes the client's log name
 * straight to LogFileOperation and returns its result unchanged, so reading, sizing and deleting
 * follow that class's rules.
 */
using Brisalin.IBOSS.PRD.WCF.WindowsService;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public class DKIMSSWCFService : IDKIMSSWCFService
    {
        /// <summary>
        /// 读取日志文件
        /// </summary>
        public byte[] ReadFile(string p_fileName)
        {
            return LogFileOperation.ReadFile(p_fileName);
        }

        /// <summary>
        /// 读取日志文件长度
        /// </summary>
        public long GetFileSize(string p_fileName)
        {
            return LogFileOperation.GetFileSize(p_fileName);
        }

        /// <summary>
        /// 删除日志文件
        /// </summary>
        public void DeleteLogFile(string p_fileName)
        {
            LogFileOperation.DeleteLogFile(p_fileName);
        }
    }
}
