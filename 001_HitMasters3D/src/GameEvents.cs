using System;

public static class GameEvents
{
    /// <summary>
    /// Raised when a gift item's progress has unlocked it.
    /// </summary>
    public static event Action GiftProgressChanged;

    public static void InvokeGiftProgressChanged()
    {
        GiftProgressChanged?.Invoke();
    }
}
