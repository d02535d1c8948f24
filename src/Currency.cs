/// <summary>
/// The currency kind that ChallengeData casts register_fee_type to.
/// </summary>
public enum Currency
{
}
