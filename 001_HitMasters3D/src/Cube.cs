/*
 * Exposes the last Cube to run Awake through the static Instance.
 */
using UnityEngine;

public class Cube : MonoBehaviour
{
    public static Cube Instance;

    private void Awake()
    {
        Instance = this;
    }
}
