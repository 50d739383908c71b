/// <summary>
/// Purchase states: can buy, not enough money, or can exchange.
/// </summary>
public enum BuyState {
    CAN_BUY,
    NO_MONEY,
    CAN_EXCHANGE
}
