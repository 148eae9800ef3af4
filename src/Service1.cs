/*
 * Windows service that, on start, loads the INI settings, builds the database connection string
 * and opens a set of WCF service hosts on the configured IP and port, logging each host's opening
 * and closing. OnStart must call SetConfigData before WCFStart because the host address and the
 * log file name come from ConfigConst. OnStop disposes the hosts, and an hourly timer forces a
 * garbage collection apart from all of this.
 */
using System;
using System.Threading;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Brisalin.IBOSS.PRD.WCF.Services;
using Brisalin.IBOSS.PRD.Basics.DataAccess;

namespace Brisalin.IBOSS.PRD.WCF.WindowsService
{
    partial class Service1 : ServiceBase
    {
        //基于Sync方式的System.Threading.SynchronizationContext对象
        private SynchronizationContext _syncContext = null;

        public Service1()
        {
            InitializeComponent();

            // 1000 × 60 × 60 = 3,600,000 ms, so Elapsed fires once an hour; the timer starts in
            // the constructor, before OnStart runs.
            this.timer1.Interval = 1000 * 60 * 60;
            this.timer1.Start();
        }

        public void SetConfigData()
        {
            ConfigConst.GetConfigData(this.ServiceName);

            // The format is filled in order with DB IP, port, instance name, user and decrypted
            // password, all loaded by GetConfigData just above.
            DataManager.ConnectionString = string.Format(DataManager.ConnectionStringFormat, ConfigConst.DBIP, ConfigConst.DBPort, ConfigConst.DBServerName, ConfigConst.DBUser, ConfigConst.DBPassword);

        }

        #region 服务提供端代码
        public ServiceHostCollection ServiceHosts { get; private set; }

        /// 启动服务 
        public void WCFStart()
        {
            try
            {
                // Disposing any earlier collection first lets WCFStart run again without keeping
                // the previous hosts.
                if (this.ServiceHosts != null)
                {
                    this.ServiceHosts.Dispose();
                    this.ServiceHosts = null;
                }

                this.ServiceHosts = new ServiceHostCollection();
                // IP and Port are set before Init is called; the loop below then walks whatever
                // hosts the collection holds.
                this.ServiceHosts.IP = ConfigConst.WCFIP;
                this.ServiceHosts.Port = ConfigConst.WCFPort;
                this.ServiceHosts.Init();

                //注册网络节点
                #region 注册网络节点
                foreach (ServiceHost host in this.ServiceHosts)
                {
                    // Handlers are attached before any Open call so that every host's Opening and
                    // Opened events reach the log.
                    host.Opening += new EventHandler(host_Opening);
                    host.Opened += new EventHandler(host_Opened);
                    host.Closing += new EventHandler(host_Closing);
                    host.Closed += new EventHandler(host_Closed);
                }
                #endregion

                //启动服务
                this.ServiceHostOpen();
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so the failure leaves OnStart instead of the service
                // running without hosts.
                LogFileOperation.Error(ConfigConst.LogFileName, ex.ToString());
                throw (ex);
            }
        }


        //启动服务 
        public void ServiceHostOpen()
        {
            try
            {
                foreach (ServiceHost host in this.ServiceHosts)
                {
                    // Hosts open one at a time in collection order; if one throws, hosts already
                    // opened stay open until WCFStop or a later WCFStart disposes the collection.
                    host.Open();
                }
            }
            catch (Exception ex)
            {
                LogFileOperation.Error(ConfigConst.LogFileName, ex.ToString());
                throw (ex);
            }
        }

        //停止服务
        public void WCFStop()
        {
            try
            {
                // ServiceHosts is null after a stop, so a repeated call does nothing.
                if (this.ServiceHosts != null)
                {
                    this.ServiceHosts.Dispose();
                    this.ServiceHosts = null;
                }
            }
            catch (Exception ex)
            {
                LogFileOperation.Error(ConfigConst.LogFileName, ex.ToString());
                throw (ex);
            }
        }
        #endregion



        void host_Opening(object sender, EventArgs e)
        {
            // Logged at Fatal, so these lines are written even when LogControl is off; only each
            // host's first base address is shown.
            LogFileOperation.Fatal(ConfigConst.LogFileName, "服务" + (sender as ServiceHost).BaseAddresses[0] + "打开中......");
        }

        void host_Opened(object sender, EventArgs e)
        {
            LogFileOperation.Fatal(ConfigConst.LogFileName, "服务" + (sender as ServiceHost).BaseAddresses[0] + "打开完毕。");
        }

        void host_Closed(object sender, EventArgs e)
        {
            LogFileOperation.Fatal(ConfigConst.LogFileName, "服务" + (sender as ServiceHost).BaseAddresses[0] + "关闭完毕。");
        }

        void host_Closing(object sender, EventArgs e)
        {
            LogFileOperation.Fatal(ConfigConst.LogFileName, "服务" + (sender as ServiceHost).BaseAddresses[0] + "关闭中......");
        }

        /// <summary>
        /// 服务正在处理事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DKIMSSWCFService_ServiceDoingEvent(object sender, ServiceEventArgs e)
        {
        }


        /// <summary>
        /// 服务处理完毕事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DKIMSSWCFService_ServiceDoneEvent(object sender, ServiceEventArgs e)
        {
        }

        /// <summary>
        /// 服务异常事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DKIMSSWCFService_ServiceExceptionEvent(object sender, ServiceEventArgs e)
        {
        }

        #region WCF服务相关代码
        /// <summary>
        /// Exceptions from either step are not caught here.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            //初始化相关数据
            SetConfigData();

            WCFStart();

        }

        protected override void OnStop()
        {
            //关闭服务
            WCFStop();
        }
        #endregion

        /// <summary>
        /// Handles the hourly Elapsed event and only forces a full garbage collection, ignoring any
        /// exception.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                GC.Collect();
            }
            catch
            {
            }
        }
    }
}
