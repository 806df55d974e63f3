namespace Elite.Data
{
    /// <summary>
    /// The order matches the save-key arrays that are indexed by it; the names are save keys.
    /// </summary>
    public enum SocialKind
    {
        LikeFacebook, JoinFacebook, FollowInstargram, FollowTwister, ShareFacebook, FriendFacebook_1, FriendFacebook_2, FriendFacebook_3, FriendFacebook_4
    }
}
