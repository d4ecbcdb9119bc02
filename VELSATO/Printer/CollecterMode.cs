namespace VELSATO.Printer
{
    /// <summary>
    /// Auswahl der unterstützten Ausgabemodi des Collectors
    /// </summary>
    public enum CollecterMode
    {
        /// <summary>
        /// Karte wird standardmäßig ausgeworfen
        /// </summary>
        DROP_CARD = 0,
        /// <summary>
        /// auf X-Factor 3 wird intelligent in den Stacker gestackt
        /// </summary>
        STACK_CARD = 1
    }
}
