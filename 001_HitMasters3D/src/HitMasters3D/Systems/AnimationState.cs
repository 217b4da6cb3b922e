namespace HitMasters3D.Systems
{
    /// <summary>
    /// Base of the animation-state classes that hold a character's Animator parameter hashes.
    /// </summary>
    public abstract class AnimationState
    {
    }
}
