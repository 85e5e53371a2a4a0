/// <summary>
/// Addresses of the game's server on this machine; a run or a test may point them at another port.
/// </summary>
public static class WebSessionHandler
{
    public static string postAddressGetLevelsPlayed = "http://localhost:8080/levels_played";
    public static string postAddressAllJSONTables = "http://localhost:8080/all_json_tables";
}
