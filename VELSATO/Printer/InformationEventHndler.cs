using System;

namespace VELSATO.Printer
{
    /// <summary>
    /// Event-Handler der das Event InformationEvent des Printer-Object erwartet.
    /// </summary>
    /// <param name="sender">Das Sende-Objekt. hier das Printer Object</param>
    /// <param name="e">Eventdata mit den Statusinformationen des Printer</param>
    internal delegate void InformationEventHndler(object sender, InfomationEventArg e);
}
