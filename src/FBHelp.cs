/*
 * Plain data holders for Facebook results: wrapper classes carry a data array of scores or app
 * requests, each tied to an FBUser with an id and name.
 */
using UnityEngine;
using Facebook;
using SimpleJSON;

public class FBUser
{
    public string id;
    public string name;
}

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

public class FBAppRequest
{
    public string id;
    public FBUser from;
    // The request type's name, e.g. "sends" for a gift (AppRequestTypes).
    public string data;
    public string message;
}

public class FBScore
{
    public FBUser user;
    public int score;
}
