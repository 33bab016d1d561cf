/// <summary>
/// Prop ids (PropConfig ids) as an enum.
/// </summary>
public enum PropEnum
{
    Hint = 10002,
    Shuffle = 10003,
    CoinBag = 10010,
}
