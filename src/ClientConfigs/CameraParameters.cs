namespace Aftermath.ClientConfigs
{
    /// <summary>
    /// Параметры фиксации камеры
    /// </summary>
    [System.Serializable]
    public sealed class CameraParameters
    {
        #region fields

        /// <summary> Параметры фиксации камеры </summary>
        public float OffsetUp = 1f;

        /// <summary> Параметры фиксации камеры </summary>
        public float OffsetDown = 1.5f;

        #endregion fields
    }
}
