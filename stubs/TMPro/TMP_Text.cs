// Stand-in for TextMesh Pro: TMP_Text and TextMeshProUGUI.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro;

public abstract class TMP_Text : Graphic
{
    [SerializeField] string m_text = "";
    public virtual string text { get => m_text; set => m_text = value ?? ""; }
}

public class TextMeshProUGUI : TMP_Text { }
