namespace Aftermath.Client.GamePlay.Views.DamageViews
{
    /// <summary>
    /// Marks a view that can still carry damage numbers after its entity is gone (a dying avatar,
    /// an exploding barrel).
    /// </summary>
    public interface IDamageNumberTarget : IEntityView
    {
    }
}
