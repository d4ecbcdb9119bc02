using System;

namespace VELSATO.Printer
{
    /// <summary>
    /// Event-Handler der das Event ErrorMessageEvent des Printer-Objects erwartet.
    /// </summary>
    /// <param name="sender">Das Sende-Objekt. hier das Printer-Object</param>
    /// <param name="e">Eventdata mit den Statusinformationen des Printer-Objects</param>
    internal delegate void ErrorMessageEventHandler(object sender, string e);
}
