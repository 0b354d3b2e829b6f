/*
 * Covariant cloning contract; Clone returns a T, not an object.
 */
namespace Aftermath.Common.WorldState.AI.UtilityAI.Interfaces {
    public interface IClone<out T> {
        T Clone();
    }
}
