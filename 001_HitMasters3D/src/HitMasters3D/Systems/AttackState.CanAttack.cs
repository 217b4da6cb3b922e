namespace HitMasters3D.Systems
{
    public partial class AttackState
    {
        /// <summary>
        /// A new attack may strike once; Stop takes the chance away.
        /// </summary>
        private bool _canAttack = true;
    }
}
