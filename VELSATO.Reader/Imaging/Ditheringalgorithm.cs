/*
 * Lists dithering choices, with None as the zero default.
 */
namespace VELSATO.Imaging
    {
    internal enum Ditheringalgorithm : long
        {

        None,
        FloydSteinberg,
        Fans,
        Jarvis,
        Stucki

        }
    }
