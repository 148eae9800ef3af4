/*
 * RunInstaller(true) lets install tools find this installer; InitializeComponent builds its
 * service installers.
 */
using System.ComponentModel;
using System.Configuration.Install;

namespace Brisalin.IBOSS.PRD.WCF.WindowsService
{
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }
    }
}
