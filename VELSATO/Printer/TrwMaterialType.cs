namespace VELSATO.Printer
{
    /// <summary>
    /// Enumeration des unterstützen Materials
    /// </summary>
    public enum TrwMaterialType
    {
        /// <summary>
        /// Temperature values will be calculated by the material probe of the printer
        /// </summary>
        UNKNOWN_TYPE = '0',
        /// <summary>
        /// Blue material profile
        /// </summary>
        BLUE_TYPE_1 = '1',
        /// <summary>
        /// Black material profile #1: normal ribbon, velvet bottom
        /// </summary>
        BLACK_TYPE_1 = '2',
        /// <summary>
        /// Black material profile #2: flexible ribbon, coated bottom
        /// </summary>
        BLACK_TYPE_2 = '3',
        /// <summary>
        /// High Quality with material detection enabled
        /// </summary>
        HIGH_QUALITY = '4',
        /// <summary>
        /// Blue material profile with no material detection
        /// </summary>
        HIGH_QUALITY_BT1 = '5'
    }
}
