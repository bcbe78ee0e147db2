// Stand-in for the fingerprint scanner SDK's status and type codes: only the names that the
// program uses, and the error codes that this stand-in returns.
namespace Suprema
{
    public enum UFS_STATUS { OK = 0, ERROR = -1, ERR_CAPTURE_TIMEOUT = -2, ERR_NO_IMAGE = -3 }

    public enum UFM_STATUS { OK = 0, ERROR = -1 }

    public enum UFS_TEMPLATE_TYPE { SUPREMA = 2001 }

    // Constants rather than an enum, so the callers can assign them to the int nTemplateType.
    public static class UFM_TEMPLATE_TYPE
    {
        public const int SUPREMA = (int)UFS_TEMPLATE_TYPE.SUPREMA;
    }

    public delegate void UFS_SCANNER_PROC(object sender, UFScannerManagerScannerEventArgs e);

    public class UFScannerManagerScannerEventArgs : System.EventArgs
    {
        public bool SensorOn;
    }
}
