/*
 * Holds process-wide settings in static properties: the static constructor fixes the startup
 * folder and the Config.ini path inside it, and GetConfigData then fills the log, WCF, version,
 * database and Windows-service values from that INI file. Every value is static, so GetConfigData
 * must run before anything relies on them; until then the strings are null and LogControl is
 * false. GetWindowsServiceInstallPath works on its own and finds a service's folder from the
 * registry, not from the INI file.
 */
using System;
using Brisalin.IBOSS.PRD.Basics.Library;
using Microsoft.Win32;
using System.IO;


namespace Brisalin.IBOSS.PRD.WCF.WindowsService
{
    public static class ConfigConst
    {
        /// <summary>
        /// Runs once, before the first use of the class, so ConfigFile is set before GetConfigData
        /// reads it; ConfigFile is computed only here, so assigning StartupPath later does not move
        /// it.
        /// </summary>
        static ConfigConst()
        {
            // BaseDirectory is the folder of the running executable, not the process's current
            // directory, which for a Windows service can differ; the log writer also builds its
            // Log folder from this value.
            StartupPath = AppDomain.CurrentDomain.BaseDirectory;
            ConfigFile = Path.Combine(StartupPath, "Config.ini");
        }

        private static string m_StartupPath;

        /// <summary>
        /// 数据层启动路径
        /// </summary>
        public static string StartupPath
        {
            get { return m_StartupPath; }
            set { m_StartupPath = value; }
        }


        private static bool m_LogControl;

        /// <summary>
        /// 日志开关
        /// </summary>
        public static bool LogControl
        {
            get { return m_LogControl; }
            set { m_LogControl = value; }
        }


        private static string m_LogFileName;

        /// <summary>
        /// 日志文件名称
        /// </summary>
        public static string LogFileName
        {
            get { return m_LogFileName; }
            set { m_LogFileName = value; }
        }

        private static string m_ConfigFileName;

        /// <summary>
        /// 配置文件名称
        /// </summary>
        public static string ConfigFileName
        {
            get { return m_ConfigFileName; }
            set { m_ConfigFileName = value; }
        }

        /// <summary>
        /// 系统数据配置文件
        /// </summary>
        public static string ConfigFile
        {
            get;
            set;
        }

        /// <summary>
        /// WCF IP
        /// </summary>
        public static string WCFIP
        {
            get;
            set;
        }

        /// <summary>
        /// WCF Port
        /// </summary>
        public static string WCFPort
        {
            get;
            set;
        }

        /// <summary>
        /// Windows服务名称
        /// </summary>
        public static string WindowsServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// Windows服务描述
        /// </summary>
        public static string WindowsDescription
        {
            get;
            set;
        }

        /// <summary>
        /// 版本
        /// </summary>
        public static string ClientVersion
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库服务器IP地址
        /// </summary>
        public static string DBIP
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库服务器端口
        /// </summary>  
        public static string DBPort
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库服务器实例名
        /// </summary>  
        public static string DBServerName
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库访问账号登录账户
        /// </summary>
        public static string DBUser
        {
            get;
            set;
        }

        /// <summary>
        /// 数据库访问账号登录密码
        /// </summary>
        public static string DBPassword
        {
            get;
            set;
        }

        /// <summary>
        ///  获取Windows服务安装路径
        /// </summary>
        /// <param name="ServiceName"></param>
        /// <returns></returns>
        public static string GetWindowsServiceInstallPath(string ServiceName)
        {
            string strSubKey = @"SYSTEM\CurrentControlSet\Services\" + ServiceName;
            // Reads ImagePath under HKLM\SYSTEM\CurrentControlSet\Services\<name>, the executable
            // path the Service Control Manager uses to launch that service.
            string strWindowsPath = Registry.LocalMachine.OpenSubKey(strSubKey).GetValue("ImagePath").ToString();
            // ImagePath is often stored in quotes; removing them lets FileInfo parse it, so
            // "C:\Svc\host.exe" becomes C:\Svc\host.exe and the method returns C:\Svc.
            strWindowsPath = strWindowsPath.Replace("\"", string.Empty);
            FileInfo fileInfo = new FileInfo(strWindowsPath);
            return fileInfo.Directory.ToString();
        }


        /// <summary>
        /// Reads each setting from ConfigFile by section: LogSetting, WCFSetting, VersionSetting,
        /// DBSetting and WSSetting; the database instance name comes from the key SID.
        /// </summary>
        public static void GetConfigData(string ServiceName)
        {
            try
            {
                //日志开关
                LogControl = false;
                // The match ignores case, so TRUE, true or True turn logging on and any other text
                // leaves it off; the false set just before means a failed read cannot leave an
                // earlier true in place.
                LogControl = INIUtility.ReadIniData(ConfigFile, "LogSetting", "LogControl").ToUpper().Equals("TRUE");

                //日志文件
                LogFileName = INIUtility.ReadIniData(ConfigFile, "LogSetting", "LogFileName");

                //WCF Service IP
                WCFIP = INIUtility.ReadIniData(ConfigFile, "WCFSetting", "WCFIP");

                //WCF Service Port
                WCFPort = INIUtility.ReadIniData(ConfigFile, "WCFSetting", "WCFPort");


                //客户端版本号
                ClientVersion = INIUtility.ReadIniData(ConfigFile, "VersionSetting", "ClientVersion");

                //数据库服务器IP地址
                DBIP = INIUtility.ReadIniData(ConfigFile, "DBSetting", "DBIP");

                //数据库服务器端口
                DBPort = INIUtility.ReadIniData(ConfigFile, "DBSetting", "DBPort");

                //数据库服务器实例名
                DBServerName = INIUtility.ReadIniData(ConfigFile, "DBSetting", "SID");

                //数据库访问账号
                DBUser = INIUtility.ReadIniData(ConfigFile, "DBSetting", "DBUser");

                //数据库访问账号密码
                string strPassword = INIUtility.ReadIniData(ConfigFile, "DBSetting", "DBPassword");
                // The INI holds the password encrypted; it goes through Encryption.DecryptDES with
                // a constant key, and only the decrypted text is kept, which SetConfigData puts
                // into the connection string.
                DBPassword = Encryption.DecryptDES(strPassword, "DES_KEY_PLACEHOLDER");


                //Windows 服务名称
                WindowsServiceName = INIUtility.ReadIniData(ConfigFile, "WSSetting", "ServiceName");

                //Windows 服务描述信息
                WindowsDescription = INIUtility.ReadIniData(ConfigFile, "WSSetting", "Description");
            }
            catch (Exception ex)
            {
                // Any failure from the INI reader or the decryption goes to the caller; properties
                // set before the failing read keep their new values and later ones keep their old
                // values.
                throw (ex);
            }
        }
    }
}
