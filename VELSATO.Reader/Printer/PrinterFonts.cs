/*
 * Lists three font sizes, each in four variants: normal, double width, double height, and doubled
 * both ways.
 */
namespace VELSATO.Printer
    {
   internal enum PrinterFonts
        {

        //small
        Small,
        SmallDoubleWidth,
        SmallDoubleHeight,
        SmallDoubleAll,

        //medium
        Medium,
        MediumDoubleWidth,
        MediumDoubleHeight,
        MediumDoubleAll,

        //large
        Large,
        LargeDoubleWidth,
        LargeDoubleHeight,
        LargeDoubleAll

        }

    }
