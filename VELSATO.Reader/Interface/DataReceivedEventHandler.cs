namespace VELSATO.Interface
    {
    /// <summary>
    /// DataReceivedEventArgs benutzt von der Class DataReceivedEventHandler.
    /// </summary>
    internal delegate void DataReceivedEventHandler(object sender, DataReceivedEventArgs e);
    }
