/// <summary>What an in-app offer sells: a plane, or anything else (packs).</summary>
public enum IAPType
{
    AirCaft,
    Other
}
