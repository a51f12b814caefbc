namespace UtilityCommon
{
    /// <summary>
    /// Shared by the release lists; MatlabReleases imports it and uses none of it yet.
    /// </summary>
    public static class BaseReleases
    {
    }
}
