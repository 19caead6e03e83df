/// <summary>
/// One edge of an FSMController: the named transition from one state to another.
/// </summary>
[System.Serializable]
public class FSMTransition
{
    public string fromState;
    public string transition;
    public string toState;
}
