/*
 * Builds the menu's online screens at runtime and wires their components to the objects it
 * creates. One IDCountryData, holding a sprite per code in CountryCodes, is shared by the header
 * profile, both leaderboard row prefabs and the other player's profile. The header's rename field,
 * ID label and flag point into the "UIProfile" popup, which also holds the player info and the
 * community tasks. Two row prefabs feed two loop lists, kept in ShowRankingEndLess.mLoopListView
 * with the endless list at index 0 and the local list at index 1. Helper methods make avatars,
 * per-plane markers, task rows, ranking tabs and list setups.
 */
using System.Collections.Generic;
using System.Linq;
using Elite.Data;
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;
using static Scenes.SceneKit;

namespace Scenes
{
    /// <summary>
    /// The menu's online part: the profile header (ProfileRanking), "UIRegister", "UILocalRanking"
    /// and "UIFightEndLess" with their leaderboards (ShowRankingEndLess), another player's profile,
    /// and "UIProfile" with the rename field, the profile screen and the community tasks.
    /// </summary>
    public static partial class MenuScene
    {
        /// <summary>The country flags (IDCountryData's sprites), named by lowercase country code.</summary>
        const string CountryCodes = "us gb ca au nz ie de fr it es pt nl be ch at se no dk fi pl cz ru ua tr br mx ar cl co pe in id th vn ph my sg jp kr cn tw hk sa ae eg za ng";

        /// <summary>
        /// Each controller is switched on only after its fields are set, so its start-up code finds
        /// them filled. The flags and default avatar come first because every profile and row uses
        /// them. The row prefabs are made before the lists that take them as templates. The
        /// rankings controller is switched on last, after its other-player popup is assigned.
        /// </summary>
        static partial void BuildOnline()
        {
            var flags = ScriptableObject.CreateInstance<IDCountryData>();
            // Select keeps the string's order, so sprite i belongs to code i: us is 0, gb is 1,
            // and so on through ng at 46, 47 sprites in all.
            flags.ListSprites = CountryCodes.Split(' ').Select(Sprite.Blank).ToArray();
            // Every avatar image built below starts with this sprite.
            var noAvatar = CacheAvatarManager.Instance.defaultAvatar;

            var profilePopup = PopupNamed("UIProfile");
            // The header lives on the canvas, but the fields set below are looked up inside
            // "UIProfile", so a single ProfileRanking drives both places.
            var profile = SceneKit.Make<ProfileRanking>("Profile", canvas);
            profile.iDCountryData = flags;
            profile.avartar = Avatar(profile.transform, "avartar", noAvatar);
            profile.inputField = SceneKit.Child<InputField>(profilePopup, "inputField");
            profile.txtIDInProfile = Label(profilePopup, "txtIDInProfile");
            profile.CoInProfile = SceneKit.Child<Image>(profilePopup, "CoInProfile");
            Btn(profile.transform, "BtnProfile", profile.ButtonProfile);
            profile.gameObject.SetActive(true);

            var info = SceneKit.Make<PlayerInfo>("Info", profilePopup);
            info.avartarInProfile = Avatar(info.transform, "avartarInProfile", noAvatar);
            info.btnLoginfb = Btn(info.transform, "btnLoginfb", info.ButtonLoginFb);
            // Marks yields one object per AirCraftKind name in enum order, for example
            // CurrentF100, so an index into these arrays matches a plane kind.
            info.playerCurChoosse = Marks(info.transform, "Current");
            info.listPlane = Marks(info.transform, "Lock");
            info.gameObject.SetActive(true);

            var community = SceneKit.Make<CommunityManager>("Community", profilePopup);
            // The reward popup starts hidden; its value label is made inside it.
            community.popupReward = Obj(community.transform, "popupReward", false);
            community.txtValueReward = Label(community.popupReward.transform, "txtValueReward");
            community.likeFb = Task(community.transform, "likeFb");
            community.joinOurGroup = Task(community.transform, "joinOurGroup");
            community.followInstagram = Task(community.transform, "followInstagram");
            community.followTwitter = Task(community.transform, "followTwitter");
            community.shareFB = Task(community.transform, "shareFB");
            // Four rows named friends1 to friends4, kept in that order in fbClaimGroup.
            community.fbClaimGroup = Enumerable.Range(1, 4).Select(i => Task(community.transform, "friends" + i)).ToList();
            community.gameObject.SetActive(true);
            Btn(profilePopup, "Close", zui.ClosePopup);

            var registerPopup = PopupNamed("UIRegister");
            var register = SceneKit.Make<Register>("Register", registerPopup);
            // The warning starts hidden. The Text made under it is not stored.
            register.warningEnterName = Obj(register.transform, "warningEnterName", false);
            Label(register.warningEnterName.transform, "Text");
            Btn(register.transform, "BtnGo", register.ButtonGo);
            Btn(register.transform, "BtnLoginFB", register.ButtonLoginFB);
            register.gameObject.SetActive(true);
            Btn(registerPopup, "Close", zui.ClosePopup);

            // Row returns the Player component and, through out, the ItemRank prefab holding it;
            // List needs that prefab below.
            var endlessRow = Row<Ranking>(out var endlessPrefab, flags);
            endlessRow.avatar = Avatar(endlessRow.transform, "avatar", noAvatar);
            endlessRow.ImgRanking = SceneKit.Many<Image>("ImgRanking", 3, endlessRow.transform);
            // Khung is stored as the GameObject of a label, not as a Text.
            endlessRow.Khung = Label(endlessRow.transform, "Khung").gameObject;
            // ItemRow on the prefab root lists this row as its only entry; ItemRow2 does the same
            // for the local prefab.
            endlessPrefab.AddComponent<ItemRow>().mItemList = new List<Ranking> { endlessRow };
            var localRow = Row<ItemRankingLocal>(out var localPrefab, flags);
            localRow.ImgAvatar = Avatar(localRow.transform, "ImgAvatar", noAvatar);
            localRow.ImgRanking = SceneKit.Many<Image>("ImgRanking", 3, localRow.transform);
            localRow.Khung = Label(localRow.transform, "Khung").gameObject;
            localPrefab.AddComponent<ItemRow2>().mItemList = new List<ItemRankingLocal> { localRow };

            var endlessPopup = PopupNamed("UIFightEndLess");
            var localPopup = PopupNamed("UILocalRanking");
            var rankings = SceneKit.Make<ShowRankingEndLess>("Rankings", canvas);
            // Both loading indicators start hidden, one in each leaderboard popup.
            rankings.Loading = Obj(endlessPopup, "Loading", false);
            rankings.LoadingRankingLocal = Obj(localPopup, "LoadingRankingLocal", false);
            // Index 0 is the endless list and 1 the local list. scrollEndless and scrollLocal are
            // read back by these indices, so the order must stay.
            rankings.mLoopListView = new[] { List(endlessPopup, endlessPrefab), List(localPopup, localPrefab) };
            // List put DataLeaderboardSrc on the ScrollRect's own object, so GetComponent finds
            // the ScrollRect there.
            rankings.scrollEndless = rankings.mLoopListView[0].GetComponent<ScrollRect>();
            rankings.contentEndless = rankings.scrollEndless.content.gameObject;
            rankings.scrollLocal = rankings.mLoopListView[1].GetComponent<ScrollRect>();
            rankings.contentLocal = rankings.scrollLocal.content.gameObject;

            var local = SceneKit.Make<UILocalRanking>("LocalRanking", localPopup);
            // Tab 0 is World, 1 Country, 2 Friends; the returned lights follow the same order.
            local.Light = Tabs(local.transform, local.ChooseTypeRanking);
            local.gameObject.SetActive(true);
            Btn(localPopup, "Close", zui.ClosePopup);

            var mission = SceneKit.Make<MissionEndLessManager>("Mission", endlessPopup);
            mission.barProgess = Filled(mission.transform, "barProgess");
            mission.btnClaim = Btn(mission.transform, "Claim", mission.ClaimReWard);
            mission.Light = Tabs(mission.transform, mission.ChooseTypeRanking);
            mission.gameObject.SetActive(true);
            // The endless popup's Play button goes to menu.FightEndLess.
            Btn(endlessPopup, "Play", menu.FightEndLess);
            Btn(endlessPopup, "Close", zui.ClosePopup);

            // The other player's profile sits on the canvas and is handed to rankings as
            // PopUpProfileRaninkItem. Its Close button only hides it and does not go through zui.
            var other = SceneKit.Make<ProfileRankinkItem>("PlayerProfile", canvas);
            other.iDCountryData = flags;
            other.avatar = Avatar(other.transform, "avatar", noAvatar);
            other.itemplayerCurChoosse = Marks(other.transform, "Current");
            other.itemlistPlane = Marks(other.transform, "Lock");
            Btn(other.transform, "Close", () => other.gameObject.SetActive(false));
            rankings.PopUpProfileRaninkItem = other.gameObject;
            rankings.gameObject.SetActive(true);
        }

        /// <summary>
        /// Takes the named Image child from SceneKit.Child and sets its sprite, which gives each
        /// avatar the default picture.
        /// </summary>
        static Image Avatar(Transform parent, string name, Sprite sprite)
        {
            var image = SceneKit.Child<Image>(parent, name);
            image.sprite = sprite;
            return image;
        }

        /// <summary>One marker per plane, in AirCraftKind order (an empty label, so `show` lists it while shown).</summary>
        static GameObject[] Marks(Transform parent, string prefix)
        {
            // Example: prefix "Lock" yields objects such as LockF100; GetNames returns names in
            // value order.
            return System.Enum.GetNames(typeof(AirCraftKind)).Select(k => Label(parent, prefix + k).gameObject).ToArray();
        }

        /// <summary>
        /// Each task row gets a button; the claim label sits inside the button, while the
        /// description and reward labels sit beside it. The button is given no action here.
        /// </summary>
        static CommunityManager.GroupClaim Task(Transform parent, string name)
        {
            var row = Obj(parent, name).transform;
            var button = Btn(row, "Button", null);
            return new CommunityManager.GroupClaim
            {
                txtDescription = Label(row, "txtDescription"),
                txtReward = Label(row, "txtReward"),
                btnClaim = button,
                txtClaim = Label(button.transform, "txtClaim"),
            };
        }

        /// <summary>The World, Country and Friends tabs; returns their lights.</summary>
        static GameObject[] Tabs(Transform parent, System.Action<int> choose)
        {
            // Select's index is a fresh value in each call, so TabWorld calls choose(0),
            // TabCountry choose(1) and TabFriends choose(2). Each light is the Light label inside
            // its tab button.
            return new[] { "World", "Country", "Friends" }
                .Select((name, i) => Label(Btn(parent, "Tab" + name, () => choose(i)).transform, "Light").gameObject).ToArray();
        }

        /// <summary>A leaderboard row prefab "ItemRank" whose one entry is a T.</summary>
        static T Row<T>(out GameObject prefab, IDCountryData flags) where T : Component
        {
            // Each call makes a new ItemRank prefab. The field name is passed to Set as a string,
            // so this one generic helper fills iDCountryData on either row type.
            prefab = Engine.NewPrefab("ItemRank");
            var row = SceneKit.Child<T>(prefab.transform, "Player");
            Set(row, "iDCountryData", flags);
            return row;
        }

        /// <summary>A scroll list of the popup whose rows are made from the prefab under its content.</summary>
        static DataLeaderboardSrc List(Transform popup, GameObject rowPrefab)
        {
            // The prefab is prepared with FillAll before LoopListView2 takes it as its row
            // template.
            SceneKit.FillAll(rowPrefab);
            var scroll = SceneKit.Child<ScrollRect>(popup, "List");
            // A hidden Content object becomes the scroll content; the cast needs that object to
            // carry a RectTransform.
            scroll.content = (RectTransform)Obj(scroll.transform, "Content", false).transform;
            var view = SceneKit.Add<LoopListView2>(scroll.gameObject);
            view.ItemPrefabList.Add(rowPrefab);
            // The data source sits on the same object as the view and is handed the view directly.
            var list = SceneKit.Add<DataLeaderboardSrc>(scroll.gameObject);
            list.mLoopListView = view;
            return list;
        }
    }
}
