/*
 * Mirrors a scene-load operation on a slider and holds activation back until loading reaches 0.9.
 * It then waits one second, lets the scene activate and hides itself.
 */
using System.Threading.Tasks;
using Module.Ui;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LoadingPageScreen : AnimatedScreen
{
    #region Unity code
    [SerializeField] private Slider progressSlider;
    #endregion

    #region Screen API
    public override string ScreenKey => ModuleScreenKey.Loading;
    #endregion
    
    #region Base
    private void Awake()
    {
    }

    public override void InitializeButtons()
    {
        
    }

    public override void DeinitializeButtons()
    {
        
    }

    protected override void OnDataSet(object dataToSet)
    {
        if (dataToSet is not AsyncOperation operation) return;

        // With activation held, Unity stops the reported progress at 0.9, which is the value
        // filler waits for.
        operation.allowSceneActivation = false;

        filler(operation, .9f);

        async void filler(AsyncOperation operation, float value)
        {
            progressSlider.value = operation.progress;
            if (operation.progress != value)
            {
                // Polls again after a random 100 to 300 ms. Each retry is a fresh async call, not
                // a loop.
                await Task.Delay((int)(Random.Range(0.1f, 0.3f) * 1000));
                filler(operation, value);
                return;
            }

            await Task.Delay(1000);
            operation.allowSceneActivation = true;
            Hide();
        }
    }
    #endregion
}
