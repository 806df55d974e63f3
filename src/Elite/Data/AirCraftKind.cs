namespace Elite.Data
{
    /// <summary>
    /// The order matches the save-key arrays that are indexed by it; the names are save keys.
    /// </summary>
    public enum AirCraftKind
    {
        F38Lighting, GrummanF4FWildcat, GrummanF6FHellcat, F100, Xp55
    }
}
