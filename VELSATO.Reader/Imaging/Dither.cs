/*
 * Turns a color bitmap into a black-and-white one by error diffusion. Dithering first fills
 * DitheringArray with one gray value per pixel from GrauBerechnen and builds a histogram, then
 * stretches the used gray range over 0..255. It then calls DitheringBerechnen for each pixel
 * inside the chosen algorithm's range; that call sets the pixel to 0 or 255 and pushes its
 * rounding error onto neighbours not yet visited. Finally the array is written out as a new
 * bitmap. DitheringArray is the state the two methods share, and it still holds the quantised
 * values after the call.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace VELSATO.Imaging
{
    internal class Dither
    {
        public int[,] DitheringArray;
        public Bitmap Dithering(Bitmap Orginalbild, Ditheringalgorithm lDithering)
        {
            // DitheringArray is indexed [y, x], meaning row then column.
            int Bildhöhe = Orginalbild.Height;
            int Bildbreite = Orginalbild.Width;
            // Reallocated on each call, so a previous result is discarded; the histogram pass
            // writes every cell before anything reads it.
            DitheringArray = new int[Bildhöhe,Bildbreite];

            int X, Y;

            Bitmap newImage = new Bitmap(Bildbreite, Bildhöhe);

            int R, G, B;
            int tGray;

            // One counter per gray value; for channel values 0..255 the weights in GrauBerechnen
            // sum to 1, so tGray stays within 0..255.
            double[] tGrayHist = new double[256];
            int i;
            for (i = 0; i < 256; i++)
            {
                tGrayHist[i] = 0;
            }
            //Graustufen-Histogramm wird erstellt:
            for (X = 0; X < Bildbreite; X++)
            {
                for (Y = 0; Y < Bildhöhe; Y++)
                {
                    Color Farbe = Orginalbild.GetPixel(X,Y);
                    R = Farbe.R;
                    G = Farbe.G;
                    B = Farbe.B;
                    tGray = GrauBerechnen(R,G,B);
                    tGrayHist[tGray]++;
                    DitheringArray[Y,X] = tGray;
                }
            }
            double MeanGray = 0f;
            // minGray starts at -1 to mean "not found yet", so the first nonzero bin sets it and
            // later bins leave it alone; maxGray ends at the last nonzero bin.
            int minGray = -1;
            int maxGray = 0;
            for (i = 0; i < 256; i++)
            {
                MeanGray = MeanGray + (tGrayHist[i] * i);
                if ((tGrayHist[i] > 0) && (minGray == -1))
                {
                    minGray = i;
                }
                if (tGrayHist[i] > 0)
                {
                    maxGray = i;
                }
            }
            MeanGray = MeanGray / (Bildbreite * Bildhöhe);
            // Stretches minGray..maxGray onto 0..255. Example: min 50 and max 200 give Faktor 1.7,
            // so gray 125 becomes (125-50)*1.7 = 127.5, stored as 127.
            // An image of one gray value has nothing to stretch and keeps its values.
            double Faktor = 255d / (maxGray - minGray);
            if (double.IsInfinity(Faktor))
            {
                Faktor = 1f;
                minGray = 0;
            }
            //Kontrast verstärken
            for (X = 0; X < Bildbreite; X++)
            {
                for (Y = 0; Y < Bildhöhe; Y += 1)
                {
                    double Tmp = DitheringArray[Y,X] - minGray;
                    Tmp = Tmp * Faktor;
                    if (Tmp > 255)
                    {
                        Tmp = 255f;
                    }
                    if (Tmp < 0)
                    {
                        Tmp = 0f;
                    }
                    DitheringArray[Y,X] = (int)Tmp;
                }
            }
            // Float-Image wird umgewandelt; die Pixel leiten die Fehlerberechung ein
            int XStart;
            int XEnd;
            int YStart;
            int YEnd;
            // These ranges keep every diffusion target inside the array. Floyd-Steinberg writes
            // one column left or right and one row down. Fans writes two columns left. The wider
            // matrices write two rows down and two columns either way. Pixels outside a range are
            // never quantised, so in the output step they are compared with 128 like the others.
            if (lDithering == Ditheringalgorithm.FloydSteinberg)
            {
                XStart = 0;
                XEnd = Bildhöhe - 1;
                YStart = 1;
                YEnd = Bildbreite - 1;
            }
            else if (lDithering == Ditheringalgorithm.Fans)
            {
                XStart = 0;
                XEnd = Bildhöhe - 1;
                YStart = 2;
                YEnd = Bildbreite - 1;
            }
            else
            {
                XStart = 0;
                XEnd = Bildhöhe - 2;
                YStart = 2;
                YEnd = Bildbreite - 2;
            }
            // Here X is the row (Zeile) and Y the column (Spalte), the reverse of the histogram
            // loops. Pixels are visited row by row, left to right, so every diffusion target lies
            // to the right in the same row or in a later row.
            for (X = XStart; X < XEnd; X++)
            {
                for (Y = YStart; Y < YEnd; Y++)
                {
                    DitheringBerechnen(X, Y, lDithering);
                }
            }
            //Werte in Image übernehmen
            Color lColorBlack = Color.FromArgb(0, 0, 0);
            Color lColorWhite = Color.FromArgb(255, 255, 255);
            // Y runs over columns and X over rows, so DitheringArray[X, Y] is row X, and
            // SetPixel(Y, X) places it at x = Y, y = X.
            for (Y = 0; Y < Bildbreite; Y++)
            {
                for (X = 0; X < Bildhöhe; X++)
                {
                    Color lColor;
                    // After quantising, 0 means black and 255 white; a pixel never quantised is
                    // black below 128.
                    if (DitheringArray[X,Y] < 128)
                    {
                        lColor = lColorBlack;
                    }
                    else
                    {
                        lColor = lColorWhite;
                    }
                    newImage.SetPixel(Y, X, lColor);
                }
            }
            return newImage;
        }

        /// <summary>
        /// Weighted sum of the three channels, truncated to int. Example: (100, 150, 200) gives 30
        /// + 88.5 + 22 = 140.5, returned as 140.
        /// </summary>
        public static int GrauBerechnen(int rot, int gruen, int blau)
        {
            float Grau = (float)(rot * 0.3f) + (float)(gruen * 0.59f) + (float)(blau * 0.11f);
            return (int)Grau;
        }

        /// <summary>
        /// Quantises one pixel and spreads its error; Zeile is the row and Spalte the column in
        /// DitheringArray. Each divisor equals the sum of the weights its matrix uses: 3+5+1+7 and
        /// 1+3+5+7 give 16, Jarvis' twelve weights give 48 and Stucki's give 42. Any other
        /// algorithm value takes 42 and matches no diffusion branch, so the pixel is quantised but
        /// its error goes nowhere.
        /// </summary>
        private void DitheringBerechnen(int Zeile, int Spalte, Ditheringalgorithm lDithering)
        {
            int NewError = 0;
            int Divisor;
            if (lDithering == Ditheringalgorithm.FloydSteinberg)
            {
                Divisor = 16;
            }
            else if (lDithering == Ditheringalgorithm.Fans)
            {
                Divisor = 16;
            }
            else if (lDithering == Ditheringalgorithm.Jarvis)
            {
                Divisor = 48;
            }
            else
            {
                Divisor = 42;
            }

            // The integer division truncates the error before it is weighted. Example with
            // Floyd-Steinberg: a value of 100 gives 100/16 = 6, so the right neighbour gains 42,
            // the one below 30, below-left 18 and below-right 6, 96 in total. A value of 200 gives
            // (200-255)/16 = -3, which darkens the neighbours. Accumulated errors can push values
            // outside 0..255; only the comparison with 128 matters.
            if (DitheringArray[Zeile, Spalte] < 128)             // das Pixel soll schwarz werden
            {
                NewError = (DitheringArray[Zeile, Spalte]) / Divisor;    // Fehlerberechnung
                DitheringArray[Zeile, Spalte] = 0;                      // Dithering-Pixel wird schwarz
            }
            else                                                        // das Pixel soll weiss werden
            {
                NewError = (DitheringArray[Zeile, Spalte] - 255) / Divisor;      // Fehlerberechnung
                DitheringArray[Zeile, Spalte] = 255;                        // Dithering-Pixel wird weiss
            }

            if (lDithering == Ditheringalgorithm.FloydSteinberg)                // Fehler-Diffusionsmatrix <Floyd>
            {
                DitheringArray[Zeile + 1, Spalte - 1] += NewError * 3;
                DitheringArray[Zeile + 1, Spalte] += NewError * 5;
                DitheringArray[Zeile + 1, Spalte + 1] += NewError;
                DitheringArray[Zeile, Spalte + 1] += NewError * 7;
            }
            else if (lDithering == Ditheringalgorithm.Fans)
            {
                DitheringArray[Zeile + 1, Spalte - 2] += NewError;
                DitheringArray[Zeile + 1, Spalte - 1] += NewError * 3;
                DitheringArray[Zeile + 1, Spalte] += NewError * 5;
                DitheringArray[Zeile, Spalte + 1] += NewError * 7;
            }
            else if (lDithering == Ditheringalgorithm.Jarvis)                     // Fehler-Diffusionsmatrix <Jarvis> 
            {
                DitheringArray[Zeile + 1, Spalte - 2] += NewError * 3;
                DitheringArray[Zeile + 2, Spalte - 2] += NewError;
                DitheringArray[Zeile + 1, Spalte - 1] += NewError * 5;
                DitheringArray[Zeile + 2, Spalte - 1] += NewError * 3;
                DitheringArray[Zeile + 1, Spalte] += NewError * 7;
                DitheringArray[Zeile + 2, Spalte] += NewError * 5;
                DitheringArray[Zeile, Spalte + 1] += NewError * 7;
                DitheringArray[Zeile + 1, Spalte + 1] += NewError * 5;
                DitheringArray[Zeile + 2, Spalte + 1] += NewError * 3;
                DitheringArray[Zeile, Spalte + 2] += NewError * 5;
                DitheringArray[Zeile + 1, Spalte + 2] += NewError * 3;
                DitheringArray[Zeile + 2, Spalte + 2] += NewError;

            }
            else if (lDithering == Ditheringalgorithm.Stucki)                  // Fehler-Diffusionsmatrix <Stucki> 
            {
                DitheringArray[Zeile + 1, Spalte - 2] += NewError * 2;
                DitheringArray[Zeile + 2, Spalte - 2] += NewError;
                DitheringArray[Zeile + 1, Spalte - 1] += NewError * 4;
                DitheringArray[Zeile + 2, Spalte - 1] += NewError * 2;
                DitheringArray[Zeile + 1, Spalte] += NewError * 8;
                DitheringArray[Zeile + 2, Spalte] += NewError * 4;
                DitheringArray[Zeile, Spalte + 1] += NewError * 8;
                DitheringArray[Zeile + 1, Spalte + 1] += NewError * 4;
                DitheringArray[Zeile + 2, Spalte + 1] += NewError * 2;
                DitheringArray[Zeile, Spalte + 2] += NewError * 4;
                DitheringArray[Zeile + 1, Spalte + 2] += NewError * 2;
                DitheringArray[Zeile + 2, Spalte + 2] += NewError;
            }
        }
    }
}
