// Stand-in for the Facebook SDK's result types: the answer of a call (text, error, texture) and its delegate.
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod
{
    GET,
    POST,
    DELETE
}

public class FBResult
{
    public string Text { get; private set; }
    public string Error { get; private set; }
    public Texture2D Texture { get; private set; }

    internal FBResult(string text, string error = null, Texture2D texture = null)
    {
        Text = text;
        Error = error;
        Texture = texture;
    }
}
