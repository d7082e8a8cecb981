namespace ShareVideo14
{
    /// <summary>
    /// This is a callback that receives a point as SignParameters.
    /// </summary>
    public delegate void SignDelegate(SignParameters e);
}
