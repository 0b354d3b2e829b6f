/*
 * Example object kind, base class or subclass; BaseClass is 0.
 */
namespace DustinHorne.Json.Examples {
    public enum JNObjectType {
        BaseClass,
        SubClass
    }
}
