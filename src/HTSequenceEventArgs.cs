using System;
using UnityEngine;


/// <summary>
/// Passed with sequence events to give the play direction and the animation that fired the event.
/// </summary>
public class HTSequenceEventArgs : EventArgs
{
    #region Public variables

    /// <summary>
    /// If this sequence is playing its animations reversed this will be true
    /// </summary>
    public bool isReverse;

    /// <summary>
    /// Name of the animation that triggered this event.
    /// </summary>
    public HTSequenceId animationName;

    #endregion
} // end of class
