using System;

namespace VELSATO.Interface
{
    /// <summary>
    /// Event-Handler der das Event DataReceivedEvent des Interface erwartet.
    /// </summary>
    /// <param name="sender">Das Sende-Objekt. hier das Interface-Object</param>
    /// <param name="e">Eventdata mit den empfangenen Daten des Interface</param>
    internal delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
}
