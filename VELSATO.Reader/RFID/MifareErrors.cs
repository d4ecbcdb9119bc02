/*
 * Maps MIFARE result codes to names. ERR_OK is zero, and the other codes count down from -1000.
 */
namespace VELSATO.RFID
{
    /// <summary>
    /// MIFARE Konstanten.
    /// </summary>
    public enum MifareErrors : long
    {
        ERR_OK = 0,
        /// <summary>
        /// From here on, each value is one lower than the one before it.
        /// </summary>
        NO_ERROR = -1000,
        AUTH_ERROR = -1001,
        NO_CARD = -1002,
        DEFECTIVE_CARD = -1003,
        READER_IN_USE = -1004,
        NO_CARD_POWER = -1005,
        CANT_STARTUP = -1006,
        READ_ERROR = -1007,
        WRITE_ERROR = -1008,
        UNKNOWN_CARD = -1009,
        KEY_NOT_AVAILABLE = -1010,
        READER_NOT_AVAILABLE = -1011,
        READER_NOT_OPEN = -1012
    
    }
}
