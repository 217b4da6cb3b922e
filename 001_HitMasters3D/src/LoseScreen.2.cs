using Module.Ui;
using UnityEngine;

/// <summary>
/// Adds no members; all behaviour comes from AnimatedScreen.
/// </summary>
public class LoseScreen : AnimatedScreen
{
}
