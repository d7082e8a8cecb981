namespace ShareVideo14
{
    /// <summary>
    /// This is a callback that receives the sign state as SignParameters.
    /// </summary>
    public delegate void SignDelegate(SignParameters e);
}
