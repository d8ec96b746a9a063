/// <summary>
/// How a rider's equipment set was chosen. A new RiderDataEntity starts as BASIC_RIDER_SET.
/// </summary>
public enum RiderSetType {
    BASIC_RIDER_SET,
    RIGHT_RIDER_SET,
    RANDOM_RIDER_SET
}
