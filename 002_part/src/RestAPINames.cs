/// <summary>
/// Names of the REST API; the game only names this type (using RestNames = RestAPINames) and
/// reads no member of it.
/// </summary>
public static class RestAPINames
{
}
