namespace VELSATO.Printer
	{
	/// <summary>
	/// Track beschreibt Speicherblock auf der Magnetstreife fest
	/// </summary>
	internal enum MagnetTrack
		{
		/// <summary>
		/// ISO and JIS tracks share one enum; JIS_II has a single entry, unlike the three-track
		/// formats.
		/// </summary>
		ISO_Track1,
		ISO_Track2,
		ISO_Track3,
		JIS_I_Track1,
		JIS_I_Track2,
		JIS_I_Track3,
		JIS_II		
		}
	}
