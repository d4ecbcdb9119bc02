namespace VELSATO.Printer
{
	/// <summary>
	/// Our text class
	/// </summary>
	class EasyPrinterText : BasicPrinterText
	{
		// Member variables of this class

		PrinterFonts _FontSize;
		bool _RightAligned;

		/// <summary>
		/// Holds a PrinterFonts value rather than a point size.
		/// </summary>
		public PrinterFonts FontSize { 
			get { return _FontSize; } 
			set { _FontSize = value; } 
		}
		/// <summary>
		/// False by default, so text is left-aligned unless set.
		/// </summary>
		public bool RightAligned { 
			get { return _RightAligned; } 
			set { _RightAligned = value; } 
		}
	}
}
