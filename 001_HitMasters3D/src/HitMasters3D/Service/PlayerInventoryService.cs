using HitMasters3D.Manager;

namespace HitMasters3D.Service
{
    /// <summary>
    /// The player's money as the shop sees it; EconomicSystem holds the balance.
    /// </summary>
    public class PlayerInventoryService
    {
        public int Coins
        {
            get => EconomicSystem.MoneyAmount;
            set => EconomicSystem.ApplyChange(value - EconomicSystem.MoneyAmount);
        }
    }
}
