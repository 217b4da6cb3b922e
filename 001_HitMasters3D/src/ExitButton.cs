using HitMasters3D.Manager;

/// <summary>
/// Leaves the shop.
/// </summary>
public class ExitButton : BlockableButton<ExitButton>
{
    protected override void OnClicked() => ShopManager.Instance.ExitShop();
}
