// The XML "cost_type" column of CostData holds these numbers.
public enum CostType
{
    Gold = 1,
    Cash = 2,
    Dollar = 3,
}
