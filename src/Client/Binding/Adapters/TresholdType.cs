/*
 * Comparison kinds used to test a value against a threshold.
 */
namespace Aftermath.Client.Binding.Adapters
{
    public enum TresholdType
    {
        Less,
        ELess,
        Greater,
        EGreater,
        Equal
    }
}
