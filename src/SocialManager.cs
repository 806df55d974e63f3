/*
 * Handles Facebook sign-in, a friend count, link sharing and opening the community pages, all
 * through the Facebook SDK. The friend count comes from a Graph API friends query, run at Start
 * when a session from an earlier run is still signed in and again after each new sign-in. Sharing
 * and each page button raise their own event.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Facebook sign-in, friend count and sharing, and the community pages; each page task raises its
/// reward event once the page is opened.
/// </summary>
public class SocialManager : PersistentSingleton<SocialManager>
{
    public string fanPageUrl = "https://www.facebook.com/YOUR_PAGE_ID";
    public string groupUrl = "https://www.facebook.com/groups/YOUR_GROUP_ID";
    public string instagramUrl = "https://www.instagram.com/YOUR_ACCOUNT";
    public string twitterUrl = "https://twitter.com/YOUR_ACCOUNT";

    public event Action OnFacebookLoginSuccessed;
    public event Action OnLikeFBReward;
    public event Action OnJoinGroupFBReward;
    public event Action OnFollowInstagramReward;
    public event Action OnFollowTwitterReward;
    public event Action OnFacebookShareSuccessed;

    const string FriendsQuery = "/me?fields=friends";
    /// <summary>
    /// Stays 0 until a friends query succeeds, and a failed query keeps the last count.
    /// </summary>
    int numberOfFriends;

    void Start()
    {
        // A session kept from an earlier run still needs its friend count.
        if (FB.IsLoggedIn)
        {
            FB.API(FriendsQuery, HttpMethod.GET, CountFriends);
        }
    }

    public bool IsLoginFB()
    {
        return FB.IsLoggedIn;
    }

    public int FBGetNumberOfFriends()
    {
        return numberOfFriends;
    }

    public void FBLogIn()
    {
        // The callback checks FB.IsLoggedIn instead of the result, so a sign-in that does not
        // leave the user signed in raises no event.
        FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, delegate (ILoginResult result) {
            if (FB.IsLoggedIn)
            {
                // The friend count is known before the listeners hear of the sign-in.
                FB.API(FriendsQuery, HttpMethod.GET, delegate (IGraphResult friends) {
                    CountFriends(friends);
                    OnFacebookLoginSuccessed?.Invoke();
                });
            }
        });
    }

    void CountFriends(IGraphResult result)
    {
        // Only a reply without an error is parsed, and the count is the number of entries in the
        // friends data list.
        if (string.IsNullOrEmpty(result.Error))
        {
            FBUser user = JsonReader.Deserialize<FBUser>(result.RawResult);
            numberOfFriends = user.friends.data.Count;
        }
    }

    public void FBShare(string url)
    {
        // A share that is cancelled or returns an error raises no event.
        FB.ShareLink(new Uri(url), string.Empty, string.Empty, null, delegate (IShareResult result) {
            if (!result.Cancelled && string.IsNullOrEmpty(result.Error))
            {
                OnFacebookShareSuccessed?.Invoke();
            }
        });
    }

    public void FBOnClickBtnLike()
    {
        // The event is raised as soon as the page is opened, and the three page buttons below work
        // the same way.
        Application.OpenURL(fanPageUrl);
        OnLikeFBReward?.Invoke();
    }

    public void FBOnClickBtnJoinGroup()
    {
        Application.OpenURL(groupUrl);
        OnJoinGroupFBReward?.Invoke();
    }

    public void InstagramOnClickBtnFollow()
    {
        Application.OpenURL(instagramUrl);
        OnFollowInstagramReward?.Invoke();
    }

    public void TwitterOnClickBtnFollow()
    {
        Application.OpenURL(twitterUrl);
        OnFollowTwitterReward?.Invoke();
    }
}
