namespace BrivaRex.Analytics.Flurry
{
    /// <summary>
    /// Provides Flurry event record status.
    /// </summary>
    public enum EventRecordStatus
    {
        /// <summary>
        /// Values are explicit, with Failed at zero and therefore the default.
        /// </summary>
        Failed = 0,
        Recorded = 1,
        UniqueCountExceeded = 2,
        ParamsCountExceeded = 3,
        LogCountExceeded = 4,
        LoggingDelayed = 5
    }

    /// <summary>
    /// Provides standardized constants for specifying the user's gender.
    /// </summary>
    public enum UserGender
    {
        /// <summary>
        /// Use if the user's gender is not relevant.
        /// </summary>
        None = 0,
        /// <summary>
        /// Used when assigning user's gender value to male.
        /// </summary>
        Male = 1,
        /// <summary>
        /// Used when assigning user's gender value to female.
        /// </summary>
        Female = 2
    }

    /// <summary>
    /// Provides standardized constants for specifying log levels.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Ordered from None at 0 to All at 3, so comparisons by value follow this order.
        /// </summary>
        None = 0,
        CriticalOnly = 1,
        Debug = 2,
        All = 3
    }
}
