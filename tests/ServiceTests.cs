/*
 * Runs the Windows service end to end. The main test copies the shipped Config.ini with a free
 * port, starts Service1, calls all three operations over BasicHttpBinding and checks the start and
 * stop messages in the service log; others check a failed start and INIUtility's empty results.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Brisalin.IBOSS.PRD.Basics.DataAccess;
using Brisalin.IBOSS.PRD.Basics.Library;
using Brisalin.IBOSS.PRD.WCF.Services;
using Brisalin.IBOSS.PRD.WCF.WindowsService;
using Xunit;

// ConfigConst is static: the tests share it and run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brisalin.IBOSS.PRD.WCF.WindowsService.Tests
{
    public class ServiceTests
    {
        static string LogPath(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", name + ".log");
        }

        /// <summary>
        /// Binding port 0 lets the OS choose an unused port; stopping the listener frees it for the
        /// service to bind.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void StartServeAndStop()
        {
            // the shipped Config.ini, on a free port
            int port = FreePort();
            string shipped = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.ini"));
            string config = Path.GetTempFileName();
            // Only the WCFPort value is rewritten, so the other shipped settings are used as they
            // are.
            File.WriteAllText(config, Regex.Replace(shipped, @"WCFPort=\d+", "WCFPort=" + port));
            ConfigConst.ConfigFile = config;
            File.Delete(LogPath("WindowsService"));

            using (var service = new Service1())
            {
                // the hourly GC timer ticks with no message loop
                var timer = (System.Timers.Timer)typeof(Service1).GetField("timer1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(service);
                int collections = GC.CollectionCount(GC.MaxGeneration);
                timer.Interval = 100;
                // At a 100 ms interval, one second allows several ticks, so at least one full
                // collection must have happened.
                Thread.Sleep(1000);
                Assert.True(GC.CollectionCount(GC.MaxGeneration) > collections);

                // SetConfigData must build DataManager.ConnectionString from the config's database
                // settings, including the password field.
                service.SetConfigData();
                Assert.Contains("Password=iboss;", DataManager.ConnectionString);

                service.WCFStart();
                try
                {
                    var factory = new ChannelFactory<IDKIMSSWCFService>(new BasicHttpBinding(),
                        new EndpointAddress("http://127.0.0.1:" + port + "/DKIMSSWCFService"));
                    IDKIMSSWCFService client = factory.CreateChannel();

                    // Starting the service has already written its open message to the
                    // WindowsService log, so that log is non-empty.
                    Assert.True(client.GetFileSize("WindowsService") > 0);
                    Assert.Contains("打开完毕", Encoding.UTF8.GetString(client.ReadFile("WindowsService")));

                    // A missing log gives size 0 and, instead of a fault, message bytes the client
                    // can decode.
                    Assert.Equal(0, client.GetFileSize("NoSuchLog"));
                    Assert.Contains("日志文件不存在！", Encoding.UTF8.GetString(client.ReadFile("NoSuchLog")));

                    LogFileOperation.Error("DeleteMe", "to be deleted");
                    Assert.True(File.Exists(LogPath("DeleteMe")));
                    // The name goes without extension; the file removed is Log/DeleteMe.log.
                    client.DeleteLogFile("DeleteMe");
                    Assert.False(File.Exists(LogPath("DeleteMe")));

                    factory.Close();
                }
                finally
                {
                    service.WCFStop();
                }
            }

            // Stopping and disposing the service must append the closing message to the same log.
            Assert.Contains("关闭完毕", File.ReadAllText(LogPath("WindowsService")));
        }

        [Fact]
        public void StartFailsWhenThePortIsTaken()
        {
            var holder = new TcpListener(IPAddress.Loopback, 0);
            holder.Start();
            try
            {
                // ConfigConst fields are set directly instead of through a config file, and
                // LogFileName sends the failure log to its own file.
                ConfigConst.WCFIP = "127.0.0.1";
                ConfigConst.WCFPort = ((IPEndPoint)holder.LocalEndpoint).Port.ToString();
                ConfigConst.LogFileName = "FailedStart";
                File.Delete(LogPath("FailedStart"));

                using (var service = new Service1())
                {
                    // The held port makes opening the host fail; WCFStart must throw as well as
                    // log the error checked below.
                    Assert.ThrowsAny<Exception>(() => service.WCFStart());
                }

                Assert.Contains("(Error) - ", File.ReadAllText(LogPath("FailedStart")));
            }
            finally
            {
                holder.Stop();
            }
        }

        [Fact]
        public void ReadIniDataGivesEmptyForWhatIsMissing()
        {
            string config = Path.GetTempFileName();
            File.WriteAllText(config, "[WCFSetting]\r\nWCFIP=127.0.0.1\r\n");

            // A missing file, section or key each give an empty string rather than an exception.
            Assert.Equal(string.Empty, INIUtility.ReadIniData(config + ".missing", "WCFSetting", "WCFIP"));
            Assert.Equal(string.Empty, INIUtility.ReadIniData(config, "DBSetting", "WCFIP"));
            Assert.Equal(string.Empty, INIUtility.ReadIniData(config, "WCFSetting", "WCFPort"));
        }
    }
}
