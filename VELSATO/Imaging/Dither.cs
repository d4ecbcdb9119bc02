/*
 * Converts a colour bitmap to black and white by error diffusion. Dithering first turns every
 * pixel into a grey value with GrauBerechnen and stretches the grey range in use to 0..255. It
 * then walks the inner pixels row by row, and for each one DitheringBerechnen picks 0 or 255 and
 * spreads the difference to neighbours to the right and below, using the weights of the chosen
 * algorithm. DitheringArray carries the values between these steps and can still be read after the
 * call. A last pass writes each value into a new bitmap, black below 128 and white otherwise.
 */
using System.Drawing;

namespace VELSATO.Imaging
{
    class Dither
    {
        /// <summary>
        /// Indexed [row, column]; holds grey values 0..255 after scaling, then 0/255 after diffusion
        /// for the pixels the diffusion loop visits.
        /// </summary>
        public int[,] DitheringArray;

        public Bitmap Dithering(Bitmap Orginalbild, Ditheringalgorithm lDithering)
        {
            int Hoehe = Orginalbild.Height;
            int Breite = Orginalbild.Width;
            DitheringArray = new int[Hoehe, Breite];

            int nZeile = 0;
            int nSpalte = 0;
            Bitmap Monobild = new Bitmap(Breite, Hoehe);
            Color clrPixel = new Color();
            int Rot = 0;
            int Gruen = 0;
            int Blau = 0;
            int Grau = 0;
            // Histogram: Graustufen[g] counts the pixels whose grey value is g, and the lowest and
            // highest used values are taken from it below.
            double[] Graustufen = new double[256];
            int i;
            for (i = 0; i < 256; i++)
            {
                Graustufen[i] = 0;
            }
            //
            //  Zeilenweises Abarbeiten des Bildes
            //
            for (nSpalte = 0; nSpalte < Breite; nSpalte++)
            {
                for (nZeile = 0; nZeile < Hoehe; nZeile++)
                {
                    // GetPixel takes x then y, so the column comes first here, while
                    // DitheringArray is indexed with the row first.
                    clrPixel = Orginalbild.GetPixel(nSpalte, nZeile);
                    //
                    //  Holen des RGB- Werters
                    //
                    Rot = clrPixel.R;
                    Gruen = clrPixel.G;
                    Blau = clrPixel.B;
                    //
                    //  Berechnung des Grauwertes
                    //
                    Grau = GrauBerechnen(Rot, Gruen, Blau);
                    Graustufen[Grau]++;
                    DitheringArray[nZeile, nSpalte] = Grau;
                }
            }
            //
            //  Normierung des Bildes
            //
            double Durchschnitt = 0;
            // kleinstes starts at -1 to mark that no used grey value has been found yet; the loop
            // keeps the first and the last non-empty histogram entry.
            int kleinstes = -1;
            int groesstes = 0;
            for (i = 0; i < 256; i++)
            {
                Durchschnitt = Durchschnitt + Graustufen[i] * i;
                if ((Graustufen[i] > 0) && kleinstes == -1)
                {
                    kleinstes = i;
                }
                if (Graustufen[i] > 0)
                {
                    groesstes = i;
                }
            }
            Durchschnitt = Durchschnitt / (Breite * Hoehe);
            //
            //  Faktor zur Skalierung wird ermittelt
            //
            // An image of one grey value has nothing to stretch and keeps its values.
            double Faktor = 255d / (groesstes - kleinstes);
            // When the lowest and highest values are equal, the double division 255/0 yields
            // infinity rather than throwing.
            if (double.IsInfinity(Faktor))
            {
                Faktor = 1;
                kleinstes = 0;
            }
            //
            //  Bild wird skaliert
            //
            for (nSpalte = 0; nSpalte < Breite; nSpalte++)
            {
                for (nZeile = 0; nZeile < Hoehe; nZeile++)
                {
                    // Stretch example: with grey values from 50 to 200, Faktor is 255/150 = 1.7,
                    // so 125 becomes (125-50)*1.7 = 127.5, which is truncated to 127; 50 maps to 0
                    // and 200 to 255.
                    double TempGrau = DitheringArray[nZeile, nSpalte] - kleinstes;
                    TempGrau = TempGrau * Faktor;
                    // Clamping guards against a product slightly above 255 caused by the
                    // floating-point Faktor.
                    if (TempGrau > 255)
                    {
                        TempGrau = 255;
                    }
                    if (TempGrau < 0)
                    {
                        TempGrau = 0;
                    }
                    DitheringArray[nZeile, nSpalte] = (int)TempGrau;
                }
            }
            int zeilenstart;
            int zeilenende;

            int spaltenstart;
            int spaltenende;
            //
            //  Festlegung der Anzahl der Matrixelemente
            //
            //  Floyd Steinberg
            //
            //   x  7
            //   3  5  1

            if (lDithering == Ditheringalgorithm.FloydSteinberg)
            {
                // The bounds keep every neighbour that a kernel writes inside the array:
                // Floyd-Steinberg reaches one column to each side and one row down, so column 0,
                // the last column and the last row are never visited.
                zeilenstart = 0;
                zeilenende = Hoehe - 1;

                spaltenstart = 1;
                spaltenende = Breite - 1;
            }
            //
            //  Fans
            //
            //      x   7
            //  1   3   5        
            else if (lDithering == Ditheringalgorithm.Fans)
            {
                zeilenstart = 0;
                zeilenende = Hoehe - 1;

                // Fans reaches two columns to the left but only one to the right, so the first two
                // columns and the last column are skipped.
                spaltenstart = 2;
                spaltenende = Breite - 1;
            }
            //
            //  Jarvis, Judice und Ninke
            //
            //          x   7   5
            //  3   5   7   5   3
            //  1   3   5   3   1
            else if (lDithering == Ditheringalgorithm.Jarvis)
            {
                zeilenstart = 0;
                zeilenende = Hoehe - 2;

                // Jarvis reaches two rows down and two columns to each side, so the last two rows
                // and two columns at each edge stay unvisited.
                spaltenstart = 2;
                spaltenende = Breite - 2;
            }
            //
            //  Stucki
            //
            //          x   8   4
            //  2   4   8   4   2
            //  1   2   4   2   1
            else
            {
                // Any value other than the three above gets these Stucki bounds.
                zeilenstart = 0;
                zeilenende = Hoehe - 2;

                spaltenstart = 2;
                spaltenende = Breite - 2;
            }
            //
            //  Zeilenweises Abarbeiten der einzelnen Pixel
            //  Abhaengig von Art des Algorithmus
            //  werden Matrixelement in Zeile und Spalte
            //  festgelegt
            //
            for (nZeile = zeilenstart; nZeile < zeilenende; nZeile++)
            {
                // Rows go in the outer loop and columns run left to right in the inner one;
                // because the kernels only add to pixels to the right of or below the current one,
                // every pixel has received all of its error before it is thresholded.
                for (nSpalte = spaltenstart; nSpalte < spaltenende; nSpalte++)
                {
                    DitheringBerechnen(nZeile, nSpalte, lDithering);
                }
            }
            //
            //  Erstellen der Farben
            //  Farbe 1 = Weiss; Farbe 0 = Schwarz
            //
            Color Farbe0 = System.Drawing.Color.FromArgb(0, 0, 0);
            Color Farbe1 = System.Drawing.Color.FromArgb(255, 255, 255);
            Color Farbewahl;

            for (nSpalte = 0; nSpalte < Breite; nSpalte++)
            {
                for (nZeile = 0; nZeile < Hoehe; nZeile++)
                {
                    // Below 128 becomes black, as in the diffusion, so unvisited border pixels
                    // keep their shade.
                    if (DitheringArray[nZeile, nSpalte] < 128)
                    {
                        Farbewahl = Farbe0;
                    }
                    else
                    {
                        Farbewahl = Farbe1;
                    }
                    //
                    //  Zusammenschreiben des Dithering Bildes in TempBild
                    //
                    Monobild.SetPixel(nSpalte, nZeile, Farbewahl);
                }
            }
            return Monobild;
        }
        //
        //  Berechnung des Graustufenwertes
        //
        public static int GrauBerechnen(int rot, int gruen, int blau)
        {
            float grau = 0;
            // Example: (100, 150, 200) gives 30 + 88.5 + 22 = 140.5, which the cast truncates to
            // 140; inputs in 0..255 give a result usable as an index into Graustufen.
            grau = 0.30f * rot + 0.59f * gruen + 0.11f * blau;
            return (int)grau;
        }
        //
        //  Berechnung des Dithering und Speicherung in das Array
        //
        private void DitheringBerechnen(int Zeile, int Spalte, Ditheringalgorithm lDithering)
        {
            int Divisor = 0;
            int divider;
            //
            //  Anzahl der Dezimierungswerte
            //
            if (lDithering == Ditheringalgorithm.FloydSteinberg)
            {
                // divider is the sum of the kernel weights: 16 for Floyd-Steinberg and Fans, 48
                // for Jarvis and 42 for Stucki.
                divider = 16;
            }
            else if (lDithering == Ditheringalgorithm.Fans)
            {
                divider = 16;
            }
            else if (lDithering == Ditheringalgorithm.Jarvis)
            {
                divider = 48;
            }
            else
            {
                divider = 42;
            }
            if (DitheringArray[Zeile, Spalte] < 128)
            {
                // The error is divided with integer truncation toward zero; for example, 100 with
                // divider 16 gives 6, so 6*16 = 96 of the 100 is spread.
                Divisor = DitheringArray[Zeile, Spalte] / divider;
                DitheringArray[Zeile, Spalte] = 0;
            }
            else
            {
                // For values of 128 or more the error is negative, for example (200-255)/16 = -3,
                // which darkens the neighbours.
                Divisor = (DitheringArray[Zeile, Spalte] - 255) / divider;
                DitheringArray[Zeile, Spalte] = 255;
            }
            // An algorithm value outside the four branches below thresholds the pixel but spreads
            // no error.
            if (lDithering == Ditheringalgorithm.FloydSteinberg)
            {
                #region Floyd Steinberg
                // Weights 3, 5 and 1 go to the next row and 7 to the right, matching the diagram
                // in Dithering.
                DitheringArray[Zeile + 1, Spalte - 1] += Divisor * 3;
                DitheringArray[Zeile + 1, Spalte] += Divisor * 5;
                DitheringArray[Zeile + 1, Spalte + 1] += Divisor;
                DitheringArray[Zeile, Spalte + 1] += Divisor * 7;
                #endregion Floyd Steinberg
            }
            else if (lDithering == Ditheringalgorithm.Fans)
            {
                #region Fans
                DitheringArray[Zeile + 1, Spalte - 2] += Divisor;
                DitheringArray[Zeile + 1, Spalte - 1] += Divisor * 3;
                DitheringArray[Zeile + 1, Spalte] += Divisor * 5;
                DitheringArray[Zeile, Spalte + 1] += Divisor * 7;
                #endregion Fans
            }
            else if (lDithering == Ditheringalgorithm.Jarvis)
            {
                #region Jarvis
                DitheringArray[Zeile + 1, Spalte - 2] += Divisor * 3;
                DitheringArray[Zeile + 2, Spalte - 2] += Divisor;
                DitheringArray[Zeile + 1, Spalte - 1] += Divisor * 5;
                DitheringArray[Zeile + 2, Spalte - 1] += Divisor * 3;
                DitheringArray[Zeile + 1, Spalte] += Divisor * 7;
                DitheringArray[Zeile + 2, Spalte] += Divisor * 5;
                DitheringArray[Zeile, Spalte + 1] += Divisor * 7;
                DitheringArray[Zeile + 1, Spalte + 1] += Divisor * 5;
                DitheringArray[Zeile + 2, Spalte + 1] += Divisor * 3;
                DitheringArray[Zeile, Spalte + 2] += Divisor * 5;
                DitheringArray[Zeile + 1, Spalte + 2] += Divisor * 3;
                DitheringArray[Zeile + 2, Spalte + 2] += Divisor;
                #endregion Jarvis
            }
            else if (lDithering == Ditheringalgorithm.Stucki)
            {
                #region Stucki
                DitheringArray[Zeile + 1, Spalte - 2] += Divisor * 2;
                DitheringArray[Zeile + 2, Spalte - 2] += Divisor;
                DitheringArray[Zeile + 1, Spalte - 1] += Divisor * 4;
                DitheringArray[Zeile + 2, Spalte - 1] += Divisor * 2;
                DitheringArray[Zeile + 1, Spalte] += Divisor * 8;
                DitheringArray[Zeile + 2, Spalte] += Divisor * 4;
                DitheringArray[Zeile, Spalte + 1] += Divisor * 8;
                DitheringArray[Zeile + 1, Spalte + 1] += Divisor * 4;
                DitheringArray[Zeile + 2, Spalte + 1] += Divisor * 2;
                DitheringArray[Zeile, Spalte + 2] += Divisor * 4;
                DitheringArray[Zeile + 1, Spalte + 2] += Divisor * 2;
                DitheringArray[Zeile + 2, Spalte + 2] += Divisor;
                #endregion Stucki
            }
        }
    }
}
