using UnityEngine;
using Facebook;
using SimpleJSON;

public class FBUser
{
    public string id;
    public string name;
}

/// <summary>
/// Each wrapper holds the array carried in a response's data field.
/// </summary>
public class FBScoreWrapper
{
    public FBScore[] data;
}

public class FBScorePostResult
{
    public bool success;
}

public class FBAppRequestWrapper
{
    public FBAppRequest[] data;
}
