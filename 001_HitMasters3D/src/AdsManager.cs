using UnityEngine;

/// <summary>
/// Private setters, so only code inside this class can assign these.
/// </summary>
public class MapProgressData
{
    public int LevelNum { get; private set; }
    public Sprite CurrentLocationSprite { get; private set; }
    public Sprite NextLocationSprite { get; private set; }
}

public class WeaponProgressData
{
    public Sprite OutlinedImage { get; private set; }
    public float DesiredProgressValue { get; private set; }
}
