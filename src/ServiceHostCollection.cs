/*
 * Holds the WCF service hosts: Init builds one host for the log service from the IP and Port
 * properties, and Dispose closes every held host.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public class ServiceHostCollection : List<ServiceHost>, IDisposable
    {
        /// <summary>
        /// WCF IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// WCF Port
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 创建服务宿主：http://IP:Port/DKIMSSWCFService
        /// </summary>
        public void Init()
        {
            Uri baseAddress = new Uri(string.Format("http://{0}:{1}/DKIMSSWCFService", this.IP, this.Port));
            ServiceHost host = new ServiceHost(typeof(DKIMSSWCFService), baseAddress);
            // The empty relative address puts the endpoint at the base address itself; Init does
            // not open the host.
            host.AddServiceEndpoint(typeof(IDKIMSSWCFService), new BasicHttpBinding(), string.Empty);
            this.Add(host);
        }

        /// <summary>
        /// 关闭所有服务宿主
        /// </summary>
        public void Dispose()
        {
            foreach (ServiceHost host in this)
            {
                host.Close();
            }

            // Clearing after closing means a second Dispose finds nothing to close.
            this.Clear();
        }
    }
}
