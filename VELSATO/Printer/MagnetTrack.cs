namespace VELSATO.Printer
{
    /// <summary>
    /// Auswahldefinition für die zu druckende Magnetspur.
    /// </summary>
    internal enum MagnetTrack
    {
        /// <summary>
        /// Track1 nach ISO7811
        /// </summary>
        ISO_Track1 = 0,
        /// <summary>
        /// Track2 nach ISO7811
        /// </summary>
        ISO_Track2 = 1,
        /// <summary>
        /// Track3 nach ISO7811
        /// </summary>
        ISO_Track3 = 2,
        /// <summary>
        /// Track1 nach JIS-type 1
        /// </summary>
        JIS_I_Track1 = 3,
        /// <summary>
        /// Track2 nach JIS-type 1
        /// </summary>
        JIS_I_Track2 = 4,
        /// <summary>
        /// Track3 nach JIS-type 1
        /// </summary>
        JIS_I_Track3 = 5,
        /// <summary>
        /// Track1 nach JIS-type 2
        /// </summary>
        JIS_II = 6
    }
}
