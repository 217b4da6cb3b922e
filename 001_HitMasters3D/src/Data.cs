/*
 * Holds the weapon item records used as config data and relays any item's gift-amount change as
 * ItemGiftProgressChanged, carrying that item. GetDataForSerialization and SetData each attach a
 * handler to every item, so each call adds one more handler per item. ClearEvents removes them all
 * again.
 */
using HitMasters3D.Model;
using System;
using UnityEngine;

[Serializable]
public class Data : IConfigData
{
    public WeaponItemData[] weaponItemDatas;
    public event Action<WeaponItemData> ItemGiftProgressChanged;

    public WeaponItemDataSerializationArray GetDataForSerialization()
    {
        for (int i = 0; i < weaponItemDatas.Length; i++)
        {
            var item = weaponItemDatas[i];
            // The lambda captures the loop-local item, so each handler reports its own item and
            // not the last one in the array.
            item.amountGiftsChanged += (amount) => {
                ItemGiftProgressChanged?.Invoke(item);
            };
        }

        WeaponItemDataSerializationArray dataSerialization = new WeaponItemDataSerializationArray();
        dataSerialization.items = weaponItemDatas;
        return dataSerialization;
    }

    public void SetData(WeaponItemDataSerializationArray data)
    {
        weaponItemDatas = data.items;
        for (int i = 0; i < data.items.Length; i++)
        {
            var item = weaponItemDatas[i];
            item.amountGiftsChanged += (amount) =>
            {
                ItemGiftProgressChanged?.Invoke(item);
            };
        }
    }

    public void ClearEvents()
    {
        foreach (var item in weaponItemDatas)
        {
            // Setting the delegate to null drops every subscriber on the item, including any added
            // outside this class.
            item.amountGiftsChanged = null;
        }
    }
}
