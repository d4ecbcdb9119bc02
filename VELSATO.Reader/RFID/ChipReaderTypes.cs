namespace VELSATO.RFID
    {
    /// <summary>
    /// Unterstützte Leser.
    /// </summary>
    internal enum ChipReaderTypes
        {
        /// <summary>
        /// Values follow declaration order from 0, so inserting a member shifts all later ones.
        /// </summary>
        MIFARE_MARS,        // Mifare mit CRT 400 LPT
        LEGIC_TAGNOLOGY,    // Legic mit TR-T800
        MIFARE_ACS,         // Mifare mit ACS APG8201
        GIGATEK_EPS3,       // Mifare mit Gigatek EPS3
        TWN3_EPS3,          // Mifare mit TWN3 EPS3
        STRONGLINK_SL032_EPS3, // Mifare mit SL032 EPS3
        }
    }
