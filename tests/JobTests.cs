/*
 * Tests the service's supporting pieces: which log levels LogFileOperation writes, how ConfigConst
 * derives the install folder from a service's registry ImagePath, and that the installer registers
 * the name Service1 runs under, with automatic start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Microsoft.Win32;
using Xunit;

namespace Brisalin.IBOSS.PRD.WCF.WindowsService.Tests
{
    public class JobTests
    {
        [Fact]
        public void LogsAreWrittenByTheirRules()
        {
            string logFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            string log = Path.Combine(logFolder, "LogRules.log");
            File.Delete(log);

            // With the flag false, Debug, Info and Warn must write nothing; with it true they
            // write, while Error and Fatal write without any flag.
            LogFileOperation.Debug("LogRules", false, "d0");
            LogFileOperation.Info("LogRules", false, "i0");
            LogFileOperation.Warn("LogRules", false, "w0");
            LogFileOperation.Debug("LogRules", true, "d1");
            LogFileOperation.Info("LogRules", true, "i1");
            LogFileOperation.Warn("LogRules", true, "w1");
            LogFileOperation.Error("LogRules", "e1");
            LogFileOperation.Fatal("LogRules", "f1");
            // An empty log name must not create a file named ".log".
            LogFileOperation.Error(string.Empty, "nothing");

            string text = File.ReadAllText(log);
            foreach (string line in new[] { "(Debug) - d1", "(Info) - i1", "(Warn) - w1", "(Error) - e1", "(Fatal) - f1" })
                Assert.Contains(line, text);
            foreach (string info in new[] { "d0", "i0", "w0" })
                Assert.DoesNotContain(info, text);
            Assert.False(File.Exists(Path.Combine(logFolder, ".log")));

            string errorFile = Path.GetTempFileName();
            // ErrorFile takes a full path rather than a name under the Log folder.
            LogFileOperation.ErrorFile(errorFile, "ef");
            Assert.Contains("(Error) - ef", File.ReadAllText(errorFile));

            LogFileOperation.CreateSqlFile("LogRules.sql", new List<string> { "select 1 from dual" });
            // A second CreateSqlFile call on the same name must replace the contents, not append,
            // so only "a" and "b" remain.
            LogFileOperation.CreateSqlFile("LogRules.sql", new List<string> { "a", "b" });
            Assert.Equal(new[] { "a", "b" }, File.ReadAllLines(Path.Combine(logFolder, "LogRules.sql")));
        }

        [Fact]
        public void InstallPathIsTheFolderOfImagePath()
        {
            string subKey = @"SYSTEM\CurrentControlSet\Services\InstallPathTest";
            // Writing under HKLM needs administrator rights; the test key is removed in finally
            // even when the assertion fails.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(subKey))
                key.SetValue("ImagePath", "\"/opt/iboss/Brisalin.IBOSS.PRD.WCF.WindowsService.exe\"");
            try
            {
                // The surrounding quotes and the executable name are stripped, leaving only the
                // folder.
                Assert.Equal("/opt/iboss", ConfigConst.GetWindowsServiceInstallPath("InstallPathTest"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(subKey);
            }
        }

        [Fact]
        public void InstallerInstallsTheServiceThatRuns()
        {
            ServiceInstaller installer = new ProjectInstaller().Installers.OfType<ServiceInstaller>().Single();
            using (var service = new Service1())
                Assert.Equal(service.ServiceName, installer.ServiceName);
            Assert.Equal(ServiceStartMode.Automatic, installer.StartType);
        }
    }
}
