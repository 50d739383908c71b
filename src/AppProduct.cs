/*
 * App products, each carrying its values in a ProductValue attribute.
 */
using DG.Tweening;

public enum AppProduct {
    [ProductValue("item_DetectorMain", "DetectorMain", "", 1)] ITEM_DETECTORMAIN,
    [ProductValue("service_Removeads", "Remove Ads", "", 3)] SERVICE_REMOVEADS
}
