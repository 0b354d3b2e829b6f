namespace ZENRIVAN.ResourceSystem.Common
{
    /// <summary>
    /// One reference held on an asset. Two infos of the same referrer and tag are the same
    /// reference.
    /// </summary>
    public class ReferenceInfo
    {
        public ReferenceInfo(IReferrer referrer, string tag = null)
        {
            Referrer = referrer;
            Tag = tag ?? string.Empty;
        }

        public IReferrer Referrer { get; private set; }
        public string Tag { get; private set; }

        public override bool Equals(object obj)
        {
            var other = obj as ReferenceInfo;
            return other != null && ReferenceEquals(other.Referrer, Referrer) && other.Tag == Tag;
        }

        public override int GetHashCode()
        {
            var referrerHash = Referrer == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Referrer);
            return referrerHash * 397 ^ Tag.GetHashCode();
        }
    }
}
