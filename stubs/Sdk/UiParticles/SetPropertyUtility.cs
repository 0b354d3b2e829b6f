// Stand-in for the UiParticles package's UiParticles.SetPropertyUtility (assigning a property's
// backing field only when the value really changes).
namespace UiParticles
{
    public static class SetPropertyUtility
    {
        /// <summary>
        /// Stores newValue and returns true unless both are null or they are the same object (or
        /// equal).
        /// </summary>
        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            if ((currentValue == null && newValue == null) ||
                (currentValue != null && currentValue.Equals(newValue)))
            {
                return false;
            }

            currentValue = newValue;
            return true;
        }
    }
}
