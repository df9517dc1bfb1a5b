namespace DataStorage
{
    // Ranger and equipment grade; the XML "grade" column holds these numbers. S sorts first.
    public enum Grade
    {
        None = 0,
        S = 1,
        A = 2,
        B = 3,
        C = 4,
    }
}
