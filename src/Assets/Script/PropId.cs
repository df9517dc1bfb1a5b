// The XML "drop_N_type" column of DropData holds these numbers.
public enum PropId
{
    ITEM = 1,
    NPC = 2,
}
