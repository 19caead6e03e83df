/// <summary>
/// Two kinds of app request: sends is zero and requests is one.
/// </summary>
public enum AppRequestTypes
{
    sends,
    requests
}
