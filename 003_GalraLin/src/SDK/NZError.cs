namespace GalraLin.SDK
{
    /// <summary>
    /// Error codes given to NZResult as int; the values are the matching NZResultCode values.
    /// </summary>
    public enum NZError
    {
        NotAuthorizedError = NZResult.NZResultCode.NotAuthorized,
        InvalidParameterError = NZResult.NZResultCode.InvalidParameter,
        InternalError = NZResult.NZResultCode.InternalError,
    }
}
