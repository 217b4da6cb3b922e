using HitMasters3D.Manager;

/// <summary>
/// The player's earnings; the balance itself is EconomicSystem's.
/// </summary>
public static class PlayerStats
{
    public static void AddMoney(int amount) => EconomicSystem.ApplyChange(amount);
}
