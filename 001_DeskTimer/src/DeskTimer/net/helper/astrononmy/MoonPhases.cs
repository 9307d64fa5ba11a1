namespace DeskTimer.net.helper.astrononmy
{
    /// <summary>
    /// The eight phases of the moon, in the order of one cycle from new moon.
    /// </summary>
    public enum MoonPhases { Neumond, ZunehmenderMond, ErstesViertel, ZunehmendeHalbmondphase, Vollmond, AbnehmndeHalbmondphase, LetztesViertel, AbnehmenderMond }
}
