using UnityEngine;

public static class SingletonExtension
{
    /// <summary>
    /// The first instance stays; a later one destroys its whole GameObject and the first is
    /// returned.
    /// </summary>
    public static T Singleton<T>(T instance, GameObject gameObject) where T : Component
    {
        if (instance != null && instance.gameObject != gameObject)
        {
            Object.Destroy(gameObject);
            return instance;
        }

        return gameObject.GetComponent<T>();
    }
}
