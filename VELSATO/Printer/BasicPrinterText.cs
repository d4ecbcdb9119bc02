namespace VELSATO.Printer
{
	/// <summary>
	/// A basic printable text holding the text, its position and its orientation.
	/// </summary>
	class BasicPrinterText 
	{
		// Member variables of the class

		string _Text;
		/// <summary>
		/// Positions are unsigned, so a text can never be placed left of or above the origin;
		/// negative offsets cannot be stored.
		/// </summary>
		uint _PosX;
		uint _PosY;
		bool _Landscape;
		bool _Rotate180Degrees;

		public string Text { 
			get { return _Text; } 
			set { _Text = value; } 
		}
		public uint PosX { 
			get { return _PosX; } 
			set { _PosX = value; } 
		}
		public uint PosY { 
			get { return _PosY; } 
			set { _PosY = value; } 
		}
		public bool Landscape { 
			get { return _Landscape; } 
			set { _Landscape = value; } 
		}
		/// <summary>
		/// Independent of Landscape; both flags are kept as given and never checked against each
		/// other.
		/// </summary>
		public bool Rotate180Degrees { 
			get { return _Rotate180Degrees; } 
			set { _Rotate180Degrees = value; } 
		}
	}
}
