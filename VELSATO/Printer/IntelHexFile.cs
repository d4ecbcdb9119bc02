/*
 * Reads an Intel HEX file line by line into a list of parsed records, and notes whether any record
 * set an upper 16-bit address. LoadFile hands each line to IntelHexFileLine. That class keeps the
 * upper address from a type-04 record in a static field, so the field applies to every later line
 * of the file until another type-04 record appears.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace VELSATO.Printer
{
    class IntelHexFile
    {
        /// <summary>
        /// Record type codes of the Intel HEX format; the line parser rejects any other value.
        /// </summary>
        public enum eRecordType
        {
            DataRecord = 0x00,
            EndOfFileRecord = 0x01,
            ExtendedSegmentAddressRecord = 0x02,
            StartSegmentAddressRecord = 0x03,
            ExtendedLinearAddressRecord = 0x04,
            StartLinearAddressRecord = 0x05
        }
        #region Private Variables
        string _Filename = "";
        bool _Is32BitAdress = false;

        List<IntelHexFileLine> _HexFileLines;
        #endregion Private Variables
        #region Public Properties
        ///<summary>
        ///Gibt an ob die Hex Datei eine Adresse über 0x10000 enthält
        ///</summary>
        public bool Is32BitAddress
        {
            get { return _Is32BitAdress; }
        }
        ///<summary>
        ///Gibt den Namen der Datei zurück
        ///</summary>
        public string Filename
        {
            get { return _Filename; }
        }
        ///<summary>
        ///Liste der Zeilen der Hex Datei
        ///</summary>
        public List<IntelHexFileLine> HexFileLines
        {
            get { return _HexFileLines; }
        }
        #endregion Public Properties
        #region Constructor
        ///<summary>
        ///Erstellt ein Objekt IntelHexFile
        ///</summary>
        public IntelHexFile()
        {
            _HexFileLines = new List<IntelHexFileLine>();
        }
        #endregion Constructor
        #region Methodes

        #region Public Methodes
        ///<summary>
        ///Lädt eine Hex-Datei 
        ///</summary>
        ///<param name="vsFilename">Dateiname mit Pfad</param>
        public void LoadFile(string vsFilename)
        {
            string sLine;

            if (!File.Exists(vsFilename))
            {
                throw new ArgumentException(String.Format("Die Datei '{0}' existiert nicht", vsFilename));
            }
            // The name is stored before the file is opened, so it stays set even when opening
            // fails.
            _Filename = vsFilename;
            // the upper address of an earlier file does not carry over
            IntelHexFileLine._HAddress = 0;

            StreamReader sr;
            FileStream fs;
            try
            {
                fs = new FileStream(vsFilename, FileMode.Open);
                sr = new StreamReader(fs);
            }
            catch
            {
                throw new Exception(String.Format("Fehler beim Öffnen der Datei '{0}'", vsFilename));
            }
            try
            {
                while (!sr.EndOfStream)
                {
                    sLine = sr.ReadLine();
                    IntelHexFileLine hexLine = new IntelHexFileLine(sLine);
                    // Once any line has a 32-bit address the flag stays true, and lines are added
                    // to the existing list, so a second LoadFile on the same object appends to the
                    // first file's lines.
                    _Is32BitAdress |= hexLine.Is32BitAddress;
                    _HexFileLines.Add(hexLine);
                    // Sleep(0) gives up the rest of the thread's time slice after each line.
                    System.Threading.Thread.Sleep(0);
                }
            }
            catch (Exception e)
            {
                // A line that cannot be parsed, including an empty one, ends loading with its
                // exception; lines read before it stay in the list.
                throw (e);
            }
            finally
            {
                // The reader and the stream are closed even when a line fails.
                sr.Close();
                fs.Close();
            }
        }
        #endregion Public Methodes
        #endregion Methodes
    }
}
