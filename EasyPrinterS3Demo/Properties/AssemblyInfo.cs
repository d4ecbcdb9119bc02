using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("EasyPrinterS3Demo")]
[assembly: AssemblyDescription("Demo of the VELSATO card printer library")]
[assembly: AssemblyCompany("VELSATO")]
[assembly: AssemblyProduct("EasyPrinterS3Demo")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
