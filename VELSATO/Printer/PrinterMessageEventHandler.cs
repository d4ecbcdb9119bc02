using System;

namespace VELSATO.Printer
{
    /// <summary>
    /// Event-Handler der das Event PrinterMessageEvent des Printer erwartet.
    /// </summary>
    /// <param name="sender">Das Sende-Objekt. hier das Printer Object</param>
    /// <param name="e">Eventdata mit den Statusinformationen des Printer</param>
    internal delegate void PrinterMessageEventHandler(object sender, PrinterMessageEventArgs e);
}
