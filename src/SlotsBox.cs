using System;

/// <summary>
/// The slots box; only its next free spin time is kept, saved with the play data.
/// </summary>
public class SlotsBox
{
    public static DateTime nextFreeTime = DateTime.MinValue;
}
