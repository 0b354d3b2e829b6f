namespace ZENRIVAN.NativeServices.Internal
{
    /// <summary>
    /// Handler of one native message; data is the message's string payload.
    /// </summary>
    public delegate void MessageDelegate(string data);
}
