namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the gender of a user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0 and so the default; it is separate from the global Gender enum.
        /// </summary>
        Unknown, Male, Female
    }
}
