public enum TouchEvent
{
    Begin,
    Move,
    Stationary,
    End,
    Cancel,
}
