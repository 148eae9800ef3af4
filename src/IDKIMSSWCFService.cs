/*
 * Declares the three WCF operations that clients call to read, measure and delete a log file by
 * name.
 */
using System.ServiceModel;

namespace Brisalin.IBOSS.PRD.WCF.Services
{
    [ServiceContract]
    public interface IDKIMSSWCFService
    {
        [OperationContract]
        byte[] ReadFile(string p_fileName);

        [OperationContract]
        long GetFileSize(string p_fileName);

        [OperationContract]
        void DeleteLogFile(string p_fileName);
    }
}
