/*
 * Exposes the saved player record as properties that read and write PlayerPrefs on every access,
 * so nothing is cached here. Unset keys read as 0, except CurrentScene, which falls back to
 * SceneState.Stage_1. MoneyAmount goes through EconomicSystem instead: setting it applies the
 * difference, so setting 150 while the balance is 100 calls ApplyChange(50).
 */
using HitMasters3D.Manager;
using UnityEngine;

/// <summary>
/// The saved player record, kept in PlayerPrefs; its money is EconomicSystem's balance.
/// </summary>
public static class DataManager
{
    public class PlayerData
    {
        public int CurrentScene
        {
            get => PlayerPrefs.GetInt(nameof(CurrentScene), (int)SceneState.Stage_1);
            set => PlayerPrefs.SetInt(nameof(CurrentScene), value);
        }

        public int CurrentGun
        {
            get => PlayerPrefs.GetInt(nameof(CurrentGun));
            set => PlayerPrefs.SetInt(nameof(CurrentGun), value);
        }

        public int CurrentKnife
        {
            get => PlayerPrefs.GetInt(nameof(CurrentKnife));
            set => PlayerPrefs.SetInt(nameof(CurrentKnife), value);
        }

        public int CurrentSkin
        {
            get => PlayerPrefs.GetInt(nameof(CurrentSkin));
            set => PlayerPrefs.SetInt(nameof(CurrentSkin), value);
        }

        public int MoneyAmount
        {
            get => EconomicSystem.MoneyAmount;
            set => EconomicSystem.ApplyChange(value - EconomicSystem.MoneyAmount);
        }
    }

    public class GameData
    {
        public PlayerData Player { get; } = new PlayerData();
    }

    public static GameData Data { get; } = new GameData();
}
