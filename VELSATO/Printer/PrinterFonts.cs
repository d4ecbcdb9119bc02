namespace VELSATO.Printer
{
    /// <summary>
    /// Auswahldefinition für Schriftart und darstellung
    /// </summary>
    internal enum PrinterFonts
    {
        /// <summary>
        /// kleine Schrift in einfacher Grösse
        /// </summary>
        Small = 0,
        /// <summary>
        /// kleine Schrift in doppelter Breite
        /// </summary>
        SmallDoubleWidth = 1,
        /// <summary>
        /// kleine Schrift in doppelter Höhe
        /// </summary>
        SmallDoubleHeight = 2,
        /// <summary>
        /// kleine Schrift in doppelter Breite und Höhe
        /// </summary>
        SmallDoubleAll = 3,
        /// <summary>
        /// mittelgrosse Schrift in einfacher Grösse
        /// </summary>
        Medium = 4,
        /// <summary>
        /// mittelgrosse Schrift in doppelter Breite
        /// </summary>
        MediumDoubleWidth = 5,
        /// <summary>
        /// mittelgrosse  Schrift in doppelter Höhe
        /// </summary>
        MediumDoubleHeight = 6,
        /// <summary>
        /// mittelgrosse Schrift in doppelter Breite und Höhe
        /// </summary>
        MediumDoubleAll = 7,
        /// <summary>
        /// grosse Schrift in einfacher Grösse
        /// </summary>
        Large = 8,
        /// <summary>
        /// grosse Schrift in doppelter Breite
        /// </summary>
        LargeDoubleWidth = 9,
        /// <summary>
        /// grosse Schrift in doppelter Höhe
        /// </summary>
        LargeDoubleHeight = 10,
        /// <summary>
        /// grosse  Schrift in doppelter Breite und Höhe
        /// </summary>
        LargeDoubleAll = 11
    }
}
