/*
 * Shows the level number and a level-progress fill bar. InGameScreenData carries the number and
 * raises progress changes, which the screen subscribes to when the data is set. It also measures
 * money earned since the data was created, from a snapshot of EconomicSystem.MoneyAmount.
 */
using System;
using HitMasters3D.Manager;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;

public class InGameScreen : AnimatedScreen
{
    #region Unity code
    [SerializeField] private Image lvlProgressFillBar;
    [SerializeField] private Text progressBarLvlNum;
    #endregion

    #region Screen API
    public override string ScreenKey => ModuleScreenKey.Ingame;
    
    public override void InitializeButtons()
    {
        
    }

    public override void DeinitializeButtons()
    {
        
    }

    protected override void OnDataSet(object dataToSet)
    {
        if (dataToSet is not InGameScreenData data) return;

        lvlProgressFillBar.fillAmount = 0;
        progressBarLvlNum.text = data.LevelNum.ToString();
        
        // Each call adds one more handler to this data object's event. Image fill is a 0 to 1
        // fraction, so 0.5 shows the bar half full.
        data.LvlProgressChanged += amount => lvlProgressFillBar.fillAmount = amount;
    }
    #endregion
}

public class InGameScreenData
{
    public event Action<float> LvlProgressChanged;
    public int LevelNum { get; private set; }

    private readonly int _moneyAtStart;

    /// <summary>
    /// The money earned since the level's screen data was made.
    /// </summary>
    public int money => EconomicSystem.MoneyAmount - _moneyAtStart;

    public InGameScreenData(int levelNum)
    {
        LevelNum = levelNum;
        // The money property subtracts this snapshot: 120 here and 150 later gives 30.
        _moneyAtStart = EconomicSystem.MoneyAmount;
    }

    public void ChangeLvlProgressBarFill(float amount) => LvlProgressChanged?.Invoke(amount);
}
