using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that ignores its clicks while its type is blocked; T is the button's own type, so each
/// type has its own IsBlocked.
/// </summary>
[RequireComponent(typeof(Button))]
public abstract class BlockableButton<T> : MonoBehaviour where T : BlockableButton<T>
{
    public static bool IsBlocked { get; set; }

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (!IsBlocked)
            OnClicked();
    }

    protected abstract void OnClicked();
}
