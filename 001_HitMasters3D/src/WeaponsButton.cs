using HitMasters3D.Manager;

/// <summary>
/// Opens the shop's weapons.
/// </summary>
public class WeaponsButton : BlockableButton<WeaponsButton>
{
    protected override void OnClicked() => GameManager.Instance.OpenShop();
}
