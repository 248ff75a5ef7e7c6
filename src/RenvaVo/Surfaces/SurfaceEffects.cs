/*
 * Lists surface effect kinds: footsteps, a fall impact and four hit types.
 */
namespace RenvaVo.Surfaces
{
    public enum SurfaceEffects
    {
        SoftFootstep,
        HardFootstep,
        FallImpact,

        BulletHit,
        Slash,
        Stab,
        Hit
    }
}
