/// <summary>
/// To tweens from the current values to the control's; From the other way round.
/// </summary>
public enum HTAnimType
{
    To,
    From
}
