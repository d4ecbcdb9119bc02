using System;

namespace EasyPrinterS3Demo
{
    /// <summary>
    /// States of the demo; each is one bit, so a control's Tag can name several of them.
    /// </summary>
    [Flags]
    public enum ApplicationState
    {
        PRINTER_CLOSED        = 0x0001,
        PRINTER_OPEND         = 0x0002,
        WAIT_FOR_CARD         = 0x0004,
        CARD_IN_PRINTER       = 0x0008,
        WAIT_FOR_CARD_EJECTED = 0x0010,
        TRANSPARENTMODE_ON    = 0x0020,
        FIRMWARE_LOADING      = 0x0040,
        READER_OPEND          = 0x0080,
        BARCODE_VALIDATION    = 0x0100,
        WAIT_TIMEOUT          = 0x0200
    }

    public delegate void NotificationEvent();
}
