using System.Collections.Generic;

/// <summary>
/// The Graph API reply about the signed-in user ("/me?fields=..."), read with JsonFx.
/// </summary>
public class FBUser
{
    public string id;
    public string name;
    public Friends friends;

    public class Friends
    {
        public List<Friend> data;
    }

    public class Friend
    {
        public string id;
    }
}
