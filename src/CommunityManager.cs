/*
 * Drives a community rewards panel that offers star rewards for liking, joining, following and
 * sharing on social services, and for reaching Facebook friend-count tiers. Start loads the reward
 * amounts from SocialInteractiveHandler and subscribes to SocialManager callbacks. Each callback
 * grants its stars only while the reward is unclaimed, marks it claimed and rebuilds the panel
 * through SetupCommunity. SetupCommunity is the single refresh path: it runs on enable, on
 * Facebook login and after every claim, and it clears each button's listeners before adding new
 * ones. When SocialInteractiveHandler raises ClaimRewardSocial, the amount is shown in a popup for
 * 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Elite.Data;
using Facebook.Unity;

public class CommunityManager : MonoBehaviour
{
    /// <summary>
    /// Popup shown briefly after a claim, with the amount written into txtValueReward.
    /// </summary>
    public GameObject popupReward;
    public Text txtValueReward;
    /// <summary>
    /// Shows the Facebook friend count when logged in, or a logged-out message otherwise.
    /// </summary>
    public Text txtFriendOnPlay;

    public GroupClaim likeFb;
    public GroupClaim joinOurGroup;
    public GroupClaim followInstagram;
    public GroupClaim followTwitter;
    public GroupClaim shareFB;

    /// <summary>
    /// Rows for the four friend-count tiers. ClaimWithLoginFb reads them by index 0 to 3, so the
    /// list needs at least four entries in tier order.
    /// </summary>
    public List<GroupClaim> fbClaimGroup;


    /// <summary>
    /// UI parts of one reward row. It is Serializable so Unity shows and stores its fields in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class GroupClaim
    {
        public Text txtDescription;
        public Text txtReward;
        public Button btnClaim;
        public Text txtClaim;
    }

    /// <summary>
    /// Defaults that apply only until Start replaces each one with the amount from
    /// SocialInteractiveHandler.
    /// </summary>
    int rewardLikeFb = 1000;
    int rewardJoinOurGroup = 2000;
    int rewardFollowInstagram = 1000;
    int rewardFollowTwitter = 1000;
    int rewardShareFb = 1000;
    /// <summary>
    /// Tier rewards at index 0 to 3, matching fbClaimGroup and FriendFacebook_1 to
    /// FriendFacebook_4.
    /// </summary>
    int[] rewardInviteFriendFb = new int[4] { 1000, 2000, 5000, 20000 };

    /// <summary>
    /// Scratch field that the row builders reuse to index the claim list by the enum's int value.
    /// It holds whichever row was built last.
    /// </summary>
    private SocialKind socialKind;

    void Start()
    {
        rewardLikeFb = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.LikeFacebook);
        rewardJoinOurGroup = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.JoinFacebook);
        rewardFollowInstagram = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.FollowInstargram);
        rewardFollowTwitter = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.FollowTwister);
        rewardShareFb = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.ShareFacebook);
        rewardInviteFriendFb[0] = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.FriendFacebook_1);
        rewardInviteFriendFb[1] = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.FriendFacebook_2);
        rewardInviteFriendFb[2] = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.FriendFacebook_3);
        rewardInviteFriendFb[3] = SocialInteractiveHandler.Instance.GetRewardNumber(SocialKind.FriendFacebook_4);

        // ClaimRewardSocial is static, so the handler is attached through the type. Every
        // subscription made here is removed in OnDestroy, so the singletons do not keep calling a
        // destroyed component.
        SocialInteractiveHandler.ClaimRewardSocial += EventClaimSuccess;
        SocialManager.Instance.OnFacebookLoginSuccessed += LoginSuccess;

        // Each of these callbacks grants one specific reward; see the Event region.
        SocialManager.Instance.OnLikeFBReward += RewardedLikeFb ;
        SocialManager.Instance.OnJoinGroupFBReward += RewardJoinGroup;
        SocialManager.Instance.OnFollowInstagramReward += RewardInstagram;
        SocialManager.Instance.OnFollowTwitterReward += RewardTwitter;
        SocialManager.Instance.OnFacebookShareSuccessed += RewardSharedFb;
    }

    void OnDestroy()
    {
        SocialInteractiveHandler.ClaimRewardSocial -= EventClaimSuccess;
        SocialManager.Instance.OnFacebookLoginSuccessed -= LoginSuccess;

        SocialManager.Instance.OnLikeFBReward -= RewardedLikeFb;
        SocialManager.Instance.OnJoinGroupFBReward -= RewardJoinGroup;
        SocialManager.Instance.OnFollowInstagramReward -= RewardInstagram;
        SocialManager.Instance.OnFollowTwitterReward -= RewardTwitter;
        SocialManager.Instance.OnFacebookShareSuccessed -= RewardSharedFb;
    }

    void OnEnable()
    {
        // The rebuild is deferred to the end of the frame, so the panel is refreshed every time it
        // is shown, after that frame's updates have run.
        StartCoroutine(TimerResetUI());
    }

    IEnumerator TimerResetUI()
    {
        yield return new WaitForEndOfFrame();
        SetupCommunity();
    }

    void EventClaimSuccess(int valueReward)
    {
        // Each claim starts its own coroutine. If two claims come within 1.5 seconds, the first
        // timer hides the popup while it is showing the second amount.
        StartCoroutine(TimerOpenPopup(valueReward));
    }

    IEnumerator TimerOpenPopup(int valueReward)
    {
        // The amount is set before the popup is activated, so the popup never appears with an old
        // value. WaitForSeconds counts scaled time.
        txtValueReward.text = valueReward.ToString();
        popupReward.SetActive(true);
        yield return new WaitForSeconds(1.5f);

        popupReward.SetActive(false);
    }

    #region Event

    void LoginSuccess()
    {
        // Logging in changes the friend count and the share and friend-tier rows, so the whole
        // panel is rebuilt.
        SetupCommunity();
    }

    void RewardedLikeFb()
    {
        // The isClaimed guard means a repeated callback grants nothing. Stars are added before
        // ClaimReward marks the reward taken, and the rebuild then switches the row to its go
        // state. Index 0 of the claim list is read here.
        if (SocialInteractiveHandler.Instance.social[0].isClaimed == false)
        {
            PersistentSingleton<GameUnit>.Instance.AddStar(rewardLikeFb);
            SocialInteractiveHandler.Instance.ClaimReward(SocialKind.LikeFacebook);
            SetupCommunity();
        }
    }

    void RewardJoinGroup()
    {
        // Same steps as RewardedLikeFb, with index 1 and the join-group amount.
        if (SocialInteractiveHandler.Instance.social[1].isClaimed == false)
        {
            PersistentSingleton<GameUnit>.Instance.AddStar(rewardJoinOurGroup);
            SocialInteractiveHandler.Instance.ClaimReward(SocialKind.JoinFacebook);
            SetupCommunity();
        }
    }

    void RewardInstagram()
    {
        // Same steps as RewardedLikeFb, with index 2 and the Instagram amount.
        if (SocialInteractiveHandler.Instance.social[2].isClaimed == false)
        {
            PersistentSingleton<GameUnit>.Instance.AddStar(rewardFollowInstagram);
            SocialInteractiveHandler.Instance.ClaimReward(SocialKind.FollowInstargram);
            SetupCommunity();
        }
    }


    void RewardTwitter()
    {
        // Same steps as RewardedLikeFb, with index 3 and the Twitter amount.
        if (SocialInteractiveHandler.Instance.social[3].isClaimed == false)
        {
            PersistentSingleton<GameUnit>.Instance.AddStar(rewardFollowTwitter);
            SocialInteractiveHandler.Instance.ClaimReward(SocialKind.FollowTwister);
            SetupCommunity();
        }
    }

    void RewardSharedFb()
    {
        // Same steps as RewardedLikeFb, with index 4 and the share amount.
        if (SocialInteractiveHandler.Instance.social[4].isClaimed == false)
        {
            PersistentSingleton<GameUnit>.Instance.AddStar(rewardShareFb);
            SocialInteractiveHandler.Instance.ClaimReward(SocialKind.ShareFacebook);
            SetupCommunity();
        }
    }

    #endregion

    /// <summary>
    /// Updates the friend line, then rebuilds the rows that ignore login state and the rows that
    /// depend on it. It is public so other code can force a refresh.
    /// </summary>
    public void SetupCommunity()
    {
        if (SocialManager.Instance.IsLoginFB())
        {
            // The localized label is followed directly by the friend count, for example the label
            // and then 12.
            txtFriendOnPlay.text = $"{I2.Loc.ScriptLocalization.des_total_friend_community}" + SocialManager.Instance.FBGetNumberOfFriends(); ;
        }
        else
        {
            txtFriendOnPlay.text = $"{I2.Loc.ScriptLocalization.facebook_total_friend_logout}";
        }
        ClaimWithoutLoginFb();
        ClaimWithLoginFb();
    }

    /// <summary>
    /// Same rebuild as SetupCommunity but with fixed English texts. The wait to the end of the
    /// frame comes after all the work is done.
    /// </summary>
    IEnumerator TimerSetupComunity()
    {
        if (SocialManager.Instance.IsLoginFB())
        {
            txtFriendOnPlay.text = "Total friends: " + SocialManager.Instance.FBGetNumberOfFriends(); ;
        }
        else
        {
            txtFriendOnPlay.text = $"You are not login Facebook";
        }
        ClaimWithoutLoginFb();
        ClaimWithLoginFb();

        yield return new WaitForEndOfFrame();
        

    }

    /// <summary>
    /// Builds the like, join, Instagram and Twitter rows, none of which checks login. An unclaimed
    /// row shows its reward and an action label, and a claimed row hides the reward and shows go.
    /// In both cases the button opens the same action, and the reward itself arrives later through
    /// a SocialManager callback.
    /// </summary>
    void ClaimWithoutLoginFb()
    {
        #region Like
        socialKind = SocialKind.LikeFacebook;

        likeFb.txtDescription.text = $"{I2.Loc.ScriptLocalization.des_likeus_community}";
        // Listeners are cleared first because this runs on every refresh. Without this, handlers
        // would stack and fire several times per click.
        likeFb.btnClaim.onClick.RemoveAllListeners();
        // Casting socialKind to int assumes the enum values match positions in the social list.
        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            likeFb.txtReward.text = rewardLikeFb.ToString();
            likeFb.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_like}";
            likeFb.txtReward.gameObject.SetActive(true);
        }
        else
        {
            likeFb.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_go}";
            likeFb.txtReward.gameObject.SetActive(false);
        }
        likeFb.btnClaim.onClick.AddListener(() =>
        {
            SocialManager.Instance.FBOnClickBtnLike();
        });

        #endregion

        #region JoinGroup

        socialKind = SocialKind.JoinFacebook;

        joinOurGroup.txtDescription.text = $"{I2.Loc.ScriptLocalization.des_join_group_community}";
        joinOurGroup.btnClaim.onClick.RemoveAllListeners();
        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            joinOurGroup.txtReward.text = rewardJoinOurGroup.ToString();
            joinOurGroup.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_join}";
            joinOurGroup.txtReward.gameObject.SetActive(true);
        }
        else
        {
            joinOurGroup.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_go}";
            joinOurGroup.txtReward.gameObject.SetActive(false);
        }
        joinOurGroup.btnClaim.onClick.AddListener(() =>
        {
            SocialManager.Instance.FBOnClickBtnJoinGroup();
        });

        #endregion

        #region FollowInstargram

        socialKind = SocialKind.FollowInstargram;

        followInstagram.txtDescription.text = $"{I2.Loc.ScriptLocalization.des_followinstagram_community}";
        followInstagram.btnClaim.onClick.RemoveAllListeners();
        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            followInstagram.txtReward.text = rewardFollowInstagram.ToString();
            followInstagram.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_join}";
            followInstagram.txtReward.gameObject.SetActive(true);
        }
        else
        {
            followInstagram.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_go}";
            followInstagram.txtReward.gameObject.SetActive(false);
        }
        followInstagram.btnClaim.onClick.AddListener(() =>
        {
            SocialManager.Instance.InstagramOnClickBtnFollow();
        });
        #endregion

        #region FollowTwitter

        socialKind = SocialKind.FollowTwister;

        followTwitter.txtDescription.text = $"{I2.Loc.ScriptLocalization.des_followtwich_community}";
        followTwitter.btnClaim.onClick.RemoveAllListeners();
        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            followTwitter.txtReward.text = rewardFollowTwitter.ToString();
            followTwitter.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_join}";
            followTwitter.txtReward.gameObject.SetActive(true);
        }
        else
        {
            followTwitter.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_go}";
            followTwitter.txtReward.gameObject.SetActive(false);
        }
        followTwitter.btnClaim.onClick.AddListener(() =>
        {
            SocialManager.Instance.TwitterOnClickBtnFollow();
        });
        #endregion

       
    }

    /// <summary>
    /// Builds the share row and the four friend-tier rows, whose buttons depend on Facebook login
    /// state.
    /// </summary>
    void ClaimWithLoginFb()
    {
        #region ShareFb
        socialKind = SocialKind.ShareFacebook;

        shareFB.txtDescription.text = $"{I2.Loc.ScriptLocalization.des_sharefb_community}";
        shareFB.btnClaim.onClick.RemoveAllListeners();

        // Logged in and unclaimed, the button shares. Logged in and claimed, the reward is hidden
        // and no listener is added, so the button does nothing. Logged out, the button logs in and
        // the reward stays visible.
        if (SocialManager.Instance.IsLoginFB())
        {
            if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
            {
                shareFB.txtReward.text = rewardShareFb.ToString();
                shareFB.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_share}";
                shareFB.txtReward.gameObject.SetActive(true);
                shareFB.btnClaim.onClick.AddListener(() =>
                {
                    SocialManager.Instance.FBShare("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
                });
            }
            else
            {
                shareFB.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_go}";
                shareFB.txtReward.gameObject.SetActive(false);
            }
        }
        else
        {
            shareFB.txtReward.text = rewardShareFb.ToString();
            shareFB.txtDescription.text = $"{I2.Loc.ScriptLocalization.des_sharefb_community}";
            shareFB.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_login}";
            shareFB.txtReward.gameObject.SetActive(true);

            // After a successful login, LoginSuccess rebuilds the panel and this row switches to
            // its share state.
            shareFB.btnClaim.onClick.AddListener(() =>
            {
                SocialManager.Instance.FBLogIn();
            });
        }
        #endregion

        #region Invite friend



        #region Facebook tier 1

        socialKind = SocialKind.FriendFacebook_1;

        // The description is the tier's target friend count followed by the localized text.
        GroupClaim tempGroupFb = fbClaimGroup[0];
        tempGroupFb.txtDescription.text = SocialInteractiveHandler.Instance.GetTargetNumberOfFriend(socialKind) + $"{I2.Loc.ScriptLocalization.des_friend_1_community}";
        tempGroupFb.btnClaim.onClick.RemoveAllListeners();

        // Only unclaimed tiers get a listener. A claimed tier shows done and its button is left
        // without one.
        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            tempGroupFb.txtReward.text = rewardInviteFriendFb[0].ToString();
            tempGroupFb.txtReward.gameObject.SetActive(true);
            RegisterEventButtonClaimReward(tempGroupFb, socialKind);
        }
        else
        {
            tempGroupFb.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_done}";
            tempGroupFb.txtReward.gameObject.SetActive(false);
        }

        #endregion

        #region Facebook tier 2

        // Same steps as tier 1, for the second tier.
        socialKind = SocialKind.FriendFacebook_2;

        tempGroupFb = fbClaimGroup[1];
        tempGroupFb.txtDescription.text = SocialInteractiveHandler.Instance.GetTargetNumberOfFriend(socialKind) + $"{I2.Loc.ScriptLocalization.des_friend_2_community}";
        tempGroupFb.btnClaim.onClick.RemoveAllListeners();
        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            tempGroupFb.txtReward.text = rewardInviteFriendFb[1].ToString();
            tempGroupFb.txtReward.gameObject.SetActive(true);
            RegisterEventButtonClaimReward(tempGroupFb, socialKind);
        }
        else
        {
            tempGroupFb.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_done}";
            tempGroupFb.txtReward.gameObject.SetActive(false);
        }

        #endregion

        #region Facebook tier 3

        // Same steps as tier 1, for the third tier.
        socialKind = SocialKind.FriendFacebook_3;

        tempGroupFb = fbClaimGroup[2];
        tempGroupFb.txtDescription.text = SocialInteractiveHandler.Instance.GetTargetNumberOfFriend(socialKind) + $"{I2.Loc.ScriptLocalization.des_friend_3_community}";
        tempGroupFb.btnClaim.onClick.RemoveAllListeners();

        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            tempGroupFb.txtReward.text = rewardInviteFriendFb[2].ToString();
            tempGroupFb.txtReward.gameObject.SetActive(true);
            RegisterEventButtonClaimReward(tempGroupFb, socialKind);
        }
        else
        {
            tempGroupFb.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_done}";
            tempGroupFb.txtReward.gameObject.SetActive(false);
        }

        #endregion

        #region Facebook tier 4

        // Same steps as tier 1, for the fourth tier.
        socialKind = SocialKind.FriendFacebook_4;

        tempGroupFb = fbClaimGroup[3];
        tempGroupFb.txtDescription.text = SocialInteractiveHandler.Instance.GetTargetNumberOfFriend(socialKind) + $"{I2.Loc.ScriptLocalization.des_10friend_community}";
        tempGroupFb.btnClaim.onClick.RemoveAllListeners();

        if (SocialInteractiveHandler.Instance.social[(int)socialKind].isClaimed == false)
        {
            tempGroupFb.txtReward.text = rewardInviteFriendFb[3].ToString();
            tempGroupFb.txtReward.gameObject.SetActive(true);
            RegisterEventButtonClaimReward(tempGroupFb, socialKind);
        }
        else
        {
            tempGroupFb.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_done}";
            tempGroupFb.txtReward.gameObject.SetActive(false);
        }

        #endregion


        #endregion


    }

    /// <summary>
    /// Chooses the button action for an unclaimed friend tier: log in when logged out, claim when
    /// the friend count has reached the tier target, and invite otherwise. The lambdas capture the
    /// socialKind parameter, not the shared field, so each button keeps its own tier.
    /// </summary>
    void RegisterEventButtonClaimReward(GroupClaim input, SocialKind socialKind)
    {
        // check login
        if (SocialManager.Instance.IsLoginFB())
        {
            int friendTotal = SocialManager.Instance.FBGetNumberOfFriends();

            // check claim
            if (CheckClaimFB(friendTotal, socialKind))
            {
                input.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_claim}";

                // A click reads the reward amount again, adds the stars and marks the tier
                // claimed. The rebuild then sets the row to done and clears this listener.
                input.btnClaim.onClick.AddListener(() =>
                {
                    PersistentSingleton<GameUnit>.Instance.AddStar(SocialInteractiveHandler.Instance.GetRewardNumber(socialKind));
                    SocialInteractiveHandler.Instance.ClaimReward(socialKind);
                    SetupCommunity();

                });
            }
            // not claim
            else
            {
                input.txtClaim.text = $"{I2.Loc.ScriptLocalization.community_btn_invite}";
                input.btnClaim.onClick.AddListener(() =>
                {
                    // Opens the Facebook feed dialog with a store link. The result callback is
                    // null, so nothing here reacts to whether the share went through.
                    FB.FeedShare(
                        string.Empty,
                        new System.Uri("https://play.google.com/store/apps/details?id=YOUR_APP_ID"),
                        "Check out Game 1943 Squadron",
                        "Come play with me",
                        string.Empty,
                        null,
                        string.Empty
                        );
                });
            }
        }
        else
        {
            input.txtClaim.text = $"{I2.Loc.ScriptLocalization.comunity_btn_login}";
            input.btnClaim.onClick.AddListener(() =>
            {
                SocialManager.Instance.FBLogIn();
            });
        }

    }

    /// <summary>
    /// Returns true when the current friend count meets or exceeds the tier target. For example, 7
    /// friends against a target of 5 gives true, and 4 gives false.
    /// </summary>
    bool CheckClaimFB(int currentFriend, SocialKind socialKind)
    {
        if (currentFriend >= SocialInteractiveHandler.Instance.GetTargetNumberOfFriend(socialKind))
        {
            return true;
        }
        return false;
    }

}
