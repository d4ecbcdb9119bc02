namespace VELSATO.Imaging
{
    /// <summary>
    /// Dithering-Optionen
    /// </summary>
    internal enum Ditheringalgorithm : long
    {
        /// <summary>
        /// Kein Dithering wird durchgeführt, Das Bild wird nicht in einen Indexed-Mode konvertiert, falls nötig.
        /// </summary>
        None = 0,
        /// <summary>
        /// Floyd Steinberg Error Diffution
        /// </summary>
        FloydSteinberg = 1,
        /// <summary>
        /// Fans, Three Row Error Diffusion 
        /// </summary>
        Fans = 2,
        /// <summary>
        /// Jarvis, Judice, Ninke
        /// </summary>
        Jarvis = 3,
        /// <summary>
        /// Stucki error diffusion kernel.
        /// </summary>
        Stucki = 4
    }
}
