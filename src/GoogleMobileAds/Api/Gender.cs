namespace GoogleMobileAds.Api
{
    // Represents the gender of a user, used for targeting purposes.
    public enum Gender
    {
        /// <summary>
        /// Gender unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Gender male.
        /// </summary>
        Male,
        /// <summary>
        /// Gender female.
        /// </summary>
        Female
    }
}
