namespace VELSATO.Printer
{
    /// <summary>
    /// Auswahldefinition für Geräteinformationen
    /// </summary>
    internal enum PrinterFunc
    {
        /// <summary>
        /// Returns printer status
        /// </summary>
        pfStatus = 0,
        /// <summary>
        /// Returns the printers firmware version
        /// </summary>
        pfFirmwareversion = 1, 
        /// <summary>
        /// Returns the printers VersaLink version
        /// </summary>
        pfVLSEvent = 2,
        /// <summary>
        /// Returns the printers direction sensor states
        /// </summary>
        pfDirectiondetection = 3,
        /// <summary>
        /// Returns RFID status 
        /// </summary>
        pfRFID = 4,
        /// <summary>
        /// Returns card loader status
        /// </summary>
        pfLoader = 5,
        /// <summary>
        /// Returns the magnet stripe signals from last magnet stripe detection
        /// </summary>
        pfADValue = 6
    }
}
