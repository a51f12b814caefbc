/*
 * Holds two RegItem entries, ServerAppCLSID and LocalServer32, which the constructor creates with
 * empty Name, Path and Value so both are non-null after construction.
 */
namespace UtilityCommon
{
    public class ComServerInfo
    {
        public RegItem ServerAppCLSID;
        public RegItem LocalServer32;
        public ComServerInfo()
        {
            ServerAppCLSID = new RegItem();
            ServerAppCLSID.Name = "";
            ServerAppCLSID.Path = "";
            ServerAppCLSID.Value = "";

            LocalServer32 = new RegItem();
            LocalServer32.Name = "";
            LocalServer32.Path = "";
            LocalServer32.Value = "";
        }
    }
}
