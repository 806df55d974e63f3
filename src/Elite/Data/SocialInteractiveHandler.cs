/*
 * Tracks nine social kinds, recording for each one whether its reward can be claimed and whether
 * it has been claimed. Each SocialData is saved under the kind's enum name through SaveGame. Start
 * seeds defaults on a first run and loads all nine into social, which the other methods index by
 * (int)kind, so those methods need Start to have run first. Reward amounts and friend targets come
 * from the SocialInteractionSheet row at the same index.
 */
using UnityEngine;
using System;

namespace Elite.Data
{
    public class SocialInteractiveHandler : EliteNewSingleton<SocialInteractiveHandler>
    {


        public static event Action<int> ClaimRewardSocial = (int a) => { };
        /// <summary>
        /// Keys are built from (SocialKind)0 through (SocialKind)8, so this count decides which
        /// kinds get stored and loaded.
        /// </summary>
        public const int numberOfSocialKind = 9;

        public SocialData[] social;

        void Start()
        {
            // Only LikeFacebook's key serves as the first-run marker. When it is missing, all nine
            // entries are written as not claimable, not claimed, with an empty date.
            if (!BayatGames.SaveGamePro.SaveGame.Exists(SocialKind.LikeFacebook.ToString()))
            {
                for (int i = 0; i < numberOfSocialKind; i++)
                {
                    SocialData data = new SocialData(false, false, string.Empty);
                    BayatGames.SaveGamePro.SaveGame.Save<SocialData>(((SocialKind)i).ToString(), data);
                }
            }
            this.social = new SocialData[numberOfSocialKind];
            for (int i = 0; i < numberOfSocialKind; i++)
            {
                social[i] = new SocialData();
                social[i] = BayatGames.SaveGamePro.SaveGame.Load<SocialData>(((SocialKind)i).ToString());
            }

        }

        /// <summary>
        /// Only sets isCanClaim and saves; it leaves isClaimed alone and raises no event.
        /// </summary>
        public void CanClaimReward(SocialKind kind)
        {
            social[(int)kind].isCanClaim = true;
            BayatGames.SaveGamePro.SaveGame.Save<SocialData>(kind.ToString(), social[(int)kind]);
        }
        /// <summary>
        /// Sets both flags, broadcasts the sheet price, then saves. Calling it again for the same
        /// kind raises the event again with the same price.
        /// </summary>
        public void ClaimReward(SocialKind kind)
        {
            social[(int)kind].isCanClaim = true;
            social[(int)kind].isClaimed = true;
            ClaimRewardSocial(SocialInteractionSheet.Get((int)kind).price);
            BayatGames.SaveGamePro.SaveGame.Save<SocialData>(kind.ToString(), social[(int)kind]);
        }
        public bool CheckClaimedReward(SocialKind kind)
        {
            // True only while a reward is claimable and not yet claimed, for example after
            // CanClaimReward and before ClaimReward.
            return social[(int)kind].isCanClaim && !social[(int)kind].isClaimed;
        }

        public int GetRewardNumber(SocialKind kind)
        {
            return SocialInteractionSheet.Get((int)kind).price;
        }

        public int GetTargetNumberOfFriend(SocialKind kind)
        {
            return SocialInteractionSheet.Get((int)kind).numberOfFriend;
        }
    }

    /// <summary>
    /// Saved and loaded whole, once per kind, by SocialInteractiveHandler.
    /// </summary>
    public class SocialData
    {
        public bool isCanClaim;
        public bool isClaimed;
        public string dateTimeClaim;

        public SocialData()
        {

        }

        public SocialData(bool canClaim, bool claimed)
        {
            this.isCanClaim = canClaim;
            this.isClaimed = claimed;
        }

        public SocialData(bool canClaim, bool claimed, string dateClaim)
        {
            this.isCanClaim = canClaim;
            this.isClaimed = claimed;
            this.dateTimeClaim = dateClaim;
        }

    }


}
