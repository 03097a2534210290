//! Module Defines
struct Defines
{
    /// <summary>
    /// Module name used when identifying this module.
    /// </summary>
    public const string ModuleName = "FLOGSERVER";    //!< Module name
};
