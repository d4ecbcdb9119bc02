namespace VELSATO.Interface
{
    /// <summary>
    /// result codes of the USB and the driver interface
    /// </summary>
    internal static class InterfaceConstants
    {
        public const int ERROR_SUCCESS = (int)BasicInterface.IntfErrors.NO_ERROR;
        public const int ERROR_ERROR = -1;
    }
}
