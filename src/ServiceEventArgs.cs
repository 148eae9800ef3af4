/*
 * Event argument type that adds no data to EventArgs.
 */
using System;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    public class ServiceEventArgs : EventArgs
    {
    }
}
