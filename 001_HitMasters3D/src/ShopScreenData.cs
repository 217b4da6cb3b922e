using HitMasters3D.Manager;
using UnityEngine;

/// <summary>
/// The shop's screen data: the camera that shows the shop and the way out of it.
/// </summary>
public class ShopScreenData
{
    public Camera Camera { get; private set; }

    public void Init(Camera camera)
    {
        Camera = camera;
    }

    public void ExitShop()
    {
        GameManager.Instance.ExitShop();
    }
}
